// Stand-in for the Google Analytics v4 plug-in: each event prints one line.
using UnityEngine;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA: " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }

}

using UnityEngine;

public class Splash : MonoBehaviour
{
    public static int session;
    private static bool counted;

    /// <summary>
    /// Counts the days played on every call and this launch once per process (GameManager.Awake
    /// calls it on every scene load).
    /// </summary>
    public static void CountLaunch()
    {
        // "realDay" counts the days played: a start (or scene load) on another date than the last
        // played one is one more.
        string today = Constant.GetTimeNow().ToString("yyyy-MM-dd");
        if (Constant.GetStringPref("last_play_day", string.Empty) != today)
        {
            Constant.SetStringPref("last_play_day", today);
            Constant.SetIntPref("realDay", Constant.GetIntPref("realDay", 0) + 1);
        }
        if (counted)
        {
            return;
        }
        counted = true;
        session = Constant.GetIntPref("session", 0) + 1;
        Constant.SetIntPref("session", session);
    }
}

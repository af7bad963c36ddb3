using System;
using UnityEngine;

/// <summary>
/// Network state and the clock that time-limited events (PopupNoel) check.
/// </summary>
public class TimeController
{
    private static TimeController instance;

    public static TimeController GetInstance()
    {
        if (instance == null)
        {
            instance = new TimeController();
        }
        return instance;
    }

    public bool hasInternet
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public DateTime GetCurrentTime()
    {
        return DateTime.Now;
    }
}

using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Data;
using Assets.SimpleAndroidNotifications.Enums;
using Assets.SimpleAndroidNotifications.Helpers;
using System;
using UnityEngine;

using Firebase.Analytics;


/// <summary>
/// Wrapper of the notification api. Schedules notifications and logs the opened ones.
/// </summary>
public class NotificationControl : MonoBehaviour
{
    private static NotificationControl _instance;

    /// <summary>
    /// Creates a bare GameObject when no instance is set yet. It does not search the scene.
    /// </summary>
    public static NotificationControl GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            _instance = go.AddComponent<NotificationControl>();
        }
        return _instance;
    }

    void Awake()
    {
        // Awake catches a notification that launched the app. OnApplicationPause(false) catches
        // one that brought it back from the background.
        CheckCallBack();
        DontDestroyOnLoad(gameObject);
        // Clears notifications left on the status bar once the app is running.
        CancelDisplay();
    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            CheckCallBack();
        }
    }

    private void CheckCallBack()
    {
        var data = NotificationManager.GetNotificationCallback();
        if (data != null)
        {
            Parameter[] par = {
         new Parameter("action_user_name", data.Data),
        new Parameter("action_user", "enter")
    };
            // Logged as "push_notification" with action "enter", tagged with the notification's
            // callback data.
            Constant.LogFirebaseEvent("push_notification", par);
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// seconds is the delay from now. Inexact mode lets the OS deliver it later than that.
    /// </summary>
    public void SendNoti(string title, string message, int seconds, string callBackMessage, NotificationIcon icon = NotificationIcon.Coin)
    {
        ScheduleCustom(title, message, seconds, callBackMessage, icon);
    }

    /// <summary>
    /// Send a notification to be displayed at the specified time.
    /// </summary>
    public void ScheduleCustom(string title, string message, int seconds, string callBackMessage, NotificationIcon icon = NotificationIcon.Coin)
    {
        var notificationParams = new NotificationParams
        {
            Id = NotificationIdHandler.GetNotificationId(), // We need an unique identifier (greater then 0 and less or equal to int.MaxValue).
            Delay = TimeSpan.FromSeconds(seconds),
            Title = title,
            Message = message,
            Ticker = message,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = icon,
            SmallIconColor = new Color(0, 0.6f, 1),
            LargeIcon = "app_icon",
            ExecuteMode = NotificationExecuteMode.Inexact,
            Importance = NotificationImportance.Max,
            CallbackData = callBackMessage
        };

        NotificationManager.SendCustom(notificationParams);
    }

    /// <summary>
    /// Cancel all scheduled notifications.
    /// </summary>
    public void CancelNoti()
    {
        // Only scheduled notifications are cancelled. Ones already shown are cleared by
        // CancelDisplay.
        NotificationManager.CancelAll();
    }

    /// <summary>
    /// Remove all the notifications still display on the status bar.
    /// </summary>
    private void CancelDisplay()
    {
        NotificationManager.CancelAllDisplayed();
    }
}

// Stand-in for Simple Android Notifications: scheduled notifications are kept in a list; scheduling and cancelling print one line.
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications.Data;
using Assets.SimpleAndroidNotifications.Enums;
using Assets.SimpleAndroidNotifications.Helpers;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications.Enums
{
    public enum NotificationIcon { Bell, Clock, Coin, Event, Heart, Message, Skull, Star, Warning }
    public enum NotificationExecuteMode { Inexact, Exact, ExactAndAllowWhileIdle }
    public enum NotificationImportance { Default, Min, Low, High, Max }
}

namespace Assets.SimpleAndroidNotifications.Data
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        public NotificationExecuteMode ExecuteMode;
        public NotificationImportance Importance;
        public string CallbackData;
    }
}

namespace Assets.SimpleAndroidNotifications.Helpers
{
    public static class NotificationIdHandler
    {
        static int lastId;
        public static int GetNotificationId() { return ++lastId; }
    }
}

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();
        // The notification the app was opened from, if any (set by a test); handed out once.
        public static NotificationCallback OpenedFrom;

        /// <summary>
        /// Nothing is ever shown: the entry only waits in Scheduled until CancelAll, whereas the
        /// plugin posts it on the device once Delay has passed.
        /// </summary>
        public static int SendCustom(NotificationParams notificationParams)
        {
            Scheduled.Add(notificationParams);
            Debug.Log("Notification scheduled: #" + notificationParams.Id + " in " + (int)notificationParams.Delay.TotalSeconds + " s: " + notificationParams.Title + " - " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }

        // Nothing is shown on a status bar here, so there is nothing to clear.
        public static void CancelAllDisplayed() { }

        public static NotificationCallback GetNotificationCallback()
        {
            var callback = OpenedFrom;
            OpenedFrom = null;
            return callback;
        }
    }
}

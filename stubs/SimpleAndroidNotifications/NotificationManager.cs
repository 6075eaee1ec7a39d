// Stand-in for SimpleAndroidNotifications' NotificationManager: keeps the scheduled notifications in a list; nothing reaches a device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public class ScheduledNotification
        {
            public int id;
            public TimeSpan delay;
            public string title, message;
            public Color smallIconColor;
            /// <summary>The game's NotificationIcon value (that enum lives in the game's assembly).</summary>
            public Enum smallIcon;
        }

        /// <summary>Notifications scheduled and not cancelled, in order.</summary>
        public static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
        private static int _nextId = 1;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, Enum smallIcon = null)
        {
            var n = new ScheduledNotification { id = _nextId++, delay = delay, title = title, message = message, smallIconColor = smallIconColor, smallIcon = smallIcon };
            scheduled.Add(n);
            return n.id;
        }

        public static void CancelAll()
        {
            scheduled.Clear();
        }
    }
}

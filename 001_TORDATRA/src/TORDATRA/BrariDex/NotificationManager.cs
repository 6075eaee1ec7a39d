/*
 * Collects callbacks that each describe one local notification, and schedules them through the
 * SimpleAndroidNotifications library when the app pauses. On resume all notifications are
 * cancelled, so they fire only while the app stays in the background. Jobs with a zero or negative
 * delay are skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using NotificationJob = TORDATRA.BrariDex.NotificationJob;

namespace TORDATRA.BrariDex
{
    public class NotificationManager : SingletonMB<NotificationManager>
    {
        /// <summary>
        /// Set by the debug menu; nothing reads it.
        /// </summary>
        public int debugNotificationDelay;
        
        [SerializeField] private Color _iconColor = Color.black;

        public delegate NotificationJob NotificationScheduler();
        
        private List<NotificationScheduler> _notificationSchedulers = new List<NotificationScheduler>();
        
        private bool _hasRequestedPermission;
        
        /// <summary>
        /// Should be called to ensure permission to use notifications is enabled. (iOS only)
        /// </summary>
        [Conditional("UNITY_IOS")]
        public void RequestPermission()
        {
            // Calls compile only under UNITY_IOS; repeat calls return early.
            if (_hasRequestedPermission)
            {
                return;
            }
            _hasRequestedPermission = true;
        }
        

        public void CancelAllNotifications()
        {
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
        }

        /// <summary>
        /// Registers a scheduler callback. Will be called when the application is paused.
        /// </summary>
        public void RegisterScheduler(NotificationScheduler scheduler)
        {
            // Delegates compare by target and method, so registering the same method group twice
            // adds it only once.
            if (!_notificationSchedulers.Contains(scheduler))
            {
                _notificationSchedulers.Add(scheduler);
            }
        }

        public bool UnregisterScheduler(NotificationScheduler scheduler)
        {
            return _notificationSchedulers.Remove(scheduler);
        }

        

        private void Schedule(NotificationJob notification)
        {
            TimeSpan delay = notification.delay;
            if (delay <= TimeSpan.Zero)
            {
                return;
            }

            Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(delay, notification.title, notification.message, _iconColor, NotificationIcon.Bell);
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                for (int i = 0; i < _notificationSchedulers.Count; i++)
                {
                    // Each scheduler is asked at pause time, so its delay reflects the current
                    // state.
                    Schedule(_notificationSchedulers[i]());
                }
            }
            else
            {
                CancelAllNotifications();
            }
        }
    }
}

namespace Assets.SimpleAndroidNotifications
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Params for creating local notification
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Id of notification
        /// </summary>
        public int Id;

        /// <summary>
        /// Delay before notification firing
        /// </summary>
        public TimeSpan Delay;

        /// <summary>
        /// Title of notification
        /// </summary>
        public string Title;

        /// <summary>
        /// Message of notification
        /// </summary>
        public string Message;

        /// <summary>
        /// Ticker of notification (usually displays near clock on status line)
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Small icon type
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Small icon color
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Large icon. If null, default icon will be used
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Sound of notification
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Vibration of notification
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// LED lights of notification
        /// </summary>
        public bool Light = true;
    }

}

// Stand-in for the GameAnalytics SDK's remote configs (Command Center) and its design and progression events: no server; values come only from the host/tests, events are kept in GameAnalytics.events.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        /// <summary>Every event sent, in order, e.g. "design Category:Action 1" or "progression Start World1 0".</summary>
        public static readonly List<string> events = new List<string>();

        /// <summary>Raised when remote configs arrive.</summary>
        public static event Action OnCommandCenterUpdatedEvent;

        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>The remote value, or null when none was received (as with no remote config).</summary>
        public static string GetCommandCenterValueAsString(string key)
        {
            string value;
            return key != null && _values.TryGetValue(key, out value) ? value : null;
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            events.Add("design " + eventName + " " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            events.Add("progression " + progressionStatus + " " + string.Join(":", new[] { progression01, progression02, progression03 }).TrimEnd(':') + " " + score);
        }

        /// <summary>Host/test: a remote config value "arrives" (null removes it); raises OnCommandCenterUpdatedEvent.</summary>
        public static void SetCommandCenterValue(string key, string value)
        {
            if (value == null) _values.Remove(key);
            else _values[key] = value;
            if (OnCommandCenterUpdatedEvent != null) OnCommandCenterUpdatedEvent();
        }

        /// <summary>Host/test: no values, events or subscribers (between tests).</summary>
        public static void Reset()
        {
            _values.Clear();
            events.Clear();
            OnCommandCenterUpdatedEvent = null;
        }
    }
}

// Stand-in for the GameAnalytics SDK's remote configs (Command Center): no server; values come only from the host/tests.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>Raised when remote configs arrive.</summary>
        public static event Action OnCommandCenterUpdatedEvent;

        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>The remote value, or null when none was received (as with no remote config).</summary>
        public static string GetCommandCenterValueAsString(string key)
        {
            string value;
            return key != null && _values.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Host/test: a remote config value "arrives" (null removes it); raises OnCommandCenterUpdatedEvent.</summary>
        public static void SetCommandCenterValue(string key, string value)
        {
            if (value == null) _values.Remove(key);
            else _values[key] = value;
            if (OnCommandCenterUpdatedEvent != null) OnCommandCenterUpdatedEvent();
        }

        /// <summary>Host/test: no values and no subscribers (between tests).</summary>
        public static void Reset()
        {
            _values.Clear();
            OnCommandCenterUpdatedEvent = null;
        }
    }
}

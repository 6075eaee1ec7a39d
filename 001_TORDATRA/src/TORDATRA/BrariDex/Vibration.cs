using UnityEngine;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// Player setting for vibration, saved in PlayerPrefs (on by default); Haptic does the device
    /// feedback.
    /// </summary>
    public static class Vibration
    {
        private const string ENABLED_KEY = "vibration";

        public static bool isEnabled
        {
            get { return PlayerPrefs.GetInt(ENABLED_KEY, 1) == 1; }
        }

        public static void Toggle()
        {
            PlayerPrefs.SetInt(ENABLED_KEY, isEnabled ? 0 : 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Nothing happens while vibration is off. The second argument is kept for the callers
        /// that pass it (pulses they time themselves pass false); Haptic takes no such option.
        /// </summary>
        public static void Haptic(Haptic.FeedbackMode mode, bool b = true)
        {
            if (isEnabled)
            {
                BrariDex.Haptic.GenerateFeedback(mode);
            }
        }
    }
}

/*
 * Abstract ScriptableObject base that AnalyticsManager drives: Initialize once, then design and
 * progression events forwarded unchanged from its static methods.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public abstract class IAnalyticsAdapter : ScriptableObject
    {
        public abstract void Initialize();

        public abstract void LogDesignEvent(string category, string action, string label, long value);

        public abstract void LogProgressionEvent(AnalyticsManager.ProgressionEvent progressionEvent, string progression01, string progression02, string progression03, long score);
    }
}

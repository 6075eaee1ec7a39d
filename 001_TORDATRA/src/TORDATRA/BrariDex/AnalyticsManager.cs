/*
 * Fans analytics calls out to every adapter in an inspector-set list, each an IAnalyticsAdapter
 * ScriptableObject. Adapters are initialized once per run through a static flag, lazily on the
 * first logged event if Initialize was not called first. The shorter LogDesignEvent overloads fill
 * the missing action and label with null before forwarding.
 */
using System.Collections.Generic;
using UnityEngine;
using TORDATRA.BrariDex;

namespace TORDATRA.BrariDex
{
    public class AnalyticsManager : SingletonMB<AnalyticsManager>
    {
        public enum ProgressionEvent
        {
            Start,
            Complete,
            Fail
        }

        [SerializeField]
        private List<IAnalyticsAdapter> _adapters;


        /// <summary>
        /// Static, so the flag is shared by all instances and stays set for the rest of the run.
        /// </summary>
        private static bool isInitialized = false;

        public static void Initialize()
        {
            if (!isInitialized)
            {
                // Adapters are called in list order. The flag is set only after every adapter
                // returns, so an exception in one leaves the manager uninitialized and the next
                // log call tries all of them again.
                instance._adapters.ForEach(delegate (IAnalyticsAdapter adapter)
                {
                    adapter.Initialize();
                });
                isInitialized = true;
            }
        }

        public static void LogDesignEvent(string category, string action, string label, long value = 0L)
        {
            if (!isInitialized)
            {
                Initialize();
            }

            instance._adapters.ForEach(delegate (IAnalyticsAdapter adapter)
            {
                adapter.LogDesignEvent(category, action, label, value);
            });
        }

        public static void LogDesignEvent(string category, string action, long value = 0L)
        {
            if (!isInitialized)
            {
                Initialize();
            }

            LogDesignEvent(category, action, null, value);
        }

        public static void LogDesignEvent(string category, long value = 0L)
        {
            if (!isInitialized)
            {
                Initialize();
            }

            LogDesignEvent(category, null, null, value);
        }

        public static void LogProgressionEvent(ProgressionEvent progressionEvent, string progression01 = null, string progression02 = null, string progression03 = null, long score = 0L)
        {
            if (!isInitialized)
            {
                Initialize();
            }

            instance._adapters.ForEach(delegate (IAnalyticsAdapter adapter)
            {
                adapter.LogProgressionEvent(progressionEvent, progression01, progression02, progression03, score);
            });
        }
    }
}

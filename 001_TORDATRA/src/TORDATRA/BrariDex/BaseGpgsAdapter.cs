/*
 * Abstract asset whose InitGpgs calls are compiled in only when UNITY_ANDROID is defined.
 */
using System.Diagnostics;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public abstract class BaseGpgsAdapter : ScriptableObject
    {
        [Conditional("UNITY_ANDROID")]
        public abstract void InitGpgs();
    }
}

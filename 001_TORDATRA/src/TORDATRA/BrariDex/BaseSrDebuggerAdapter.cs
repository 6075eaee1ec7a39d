/*
 * Abstract asset whose InitSrDebugger calls compile only when UNITY_EDITOR or DEVELOPMENT_BUILD is
 * defined.
 */
using System.Diagnostics;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public abstract class BaseSrDebuggerAdapter : ScriptableObject
    {
        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public abstract void InitSrDebugger();
    }
}

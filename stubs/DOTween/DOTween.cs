// Stand-in for DG.Tweening.DOTween and its hidden updater: one "[DOTween]" object ticks every live tween each frame.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Float(() => getter(), v => setter(v), endValue, duration, null);

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the tweens whose id or target is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId) => DOTweenComponent.Kill(targetOrId);
    }

    /// <summary>Created on demand (DontDestroyOnLoad); its Update advances the tweens by scaled or unscaled time.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent _instance;
        readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenComponent>();
            }
            _instance._tweens.Add(t);
        }

        internal static int Kill(object targetOrId)
        {
            if (targetOrId == null || _instance == null) return 0;
            int n = 0;
            foreach (Tween t in _instance._tweens)
            {
                if (t.killed || t.sequenced || !(object.Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))) continue;
                t.killed = true;
                n++;
            }
            return n;
        }

        /// <summary>A callback's exception kills its tween; the first is rethrown after the frame's ticks, for the host to report.</summary>
        void Update()
        {
            Exception error = null;
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.killed || t.sequenced) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
                try
                {
                    if (!t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) t.killed = true;
                }
                catch (Exception e)
                {
                    t.killed = true;
                    if (error == null) error = e; else Debug.LogError(e);
                }
            }
            _tweens.RemoveAll(t => t.killed || t.sequenced);
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}

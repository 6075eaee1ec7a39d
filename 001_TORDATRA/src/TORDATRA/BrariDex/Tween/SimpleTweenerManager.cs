/*
 * Singleton component that holds the running tweens. Each static Tween overload builds a
 * SimpleTweenerCore for its value type, reads the start value from the getter at once and
 * registers the tweener. Update then advances all active tweeners by Time.deltaTime and drops the
 * inactive ones afterwards.
 */
using System.Collections.Generic;

using UnityEngine;

namespace TORDATRA.BrariDex.Tween
{
    public class SimpleTweenerManager : SingletonMB<SimpleTweenerManager>
    {
        /// <summary>
        /// Tweeners leave this list once they are no longer active (finished or stopped).
        /// </summary>
        public List<SimpleTweener> m_Tweeners;

        void Awake()
        {
            m_Tweeners = new List<SimpleTweener>();
        }

        public static SimpleTweener Tween(SimpleGetter<float> getter, SimpleSetter<float> setter, float endValue, float duration)
        {
            return instance.InternalTween(getter, setter, endValue, duration);
        }

        internal SimpleTweener InternalTween(SimpleGetter<float> getter, SimpleSetter<float> setter, float endValue, float duration)
        {
            return InternalTweenSetup(getter, setter, endValue, duration);
        }

        public static SimpleTweener Tween(SimpleGetter<Vector2> getter, SimpleSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return instance.InternalTween(getter, setter, endValue, duration);
        }

        internal SimpleTweener InternalTween(SimpleGetter<Vector2> getter, SimpleSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return InternalTweenSetup(getter, setter, endValue, duration);
        }

        public static SimpleTweener Tween(SimpleGetter<Color> getter, SimpleSetter<Color> setter, Color endValue, float duration)
        {
            return instance.InternalTween(getter, setter, endValue, duration);
        }

        internal SimpleTweener InternalTween(SimpleGetter<Color> getter, SimpleSetter<Color> setter, Color endValue, float duration)
        {
            return InternalTweenSetup(getter, setter, endValue, duration);
        }

        internal SimpleTweener InternalTweenSetup<T>(SimpleGetter<T> getter, SimpleSetter<T> setter, T endValue, float duration)
        {
            // The start value is read here, at creation, not when a delay ends.
            SimpleTweenerCore<T> _simpleTweenerCore = new SimpleTweenerCore<T>()
            {
                m_Getter = getter,
                m_Setter = setter,
                m_EndValue = endValue,
                m_StartValue = getter(),
                m_Duration = duration,
                m_IsActive = true
            };
            // Init must run before the first tick or SetRelative, since both use the TweenAction
            // it sets.
            _simpleTweenerCore.Init();
            // The core is its own core tween, so SimpleTweener's calls reach the typed methods.
            _simpleTweenerCore.m_CoreTween = _simpleTweenerCore;

            m_Tweeners.Add(_simpleTweenerCore);

            return _simpleTweenerCore;
        }

        void Update()
        {
            // Scaled time is used, so tweens halt while Time.timeScale is 0.
            var dt = Time.deltaTime;
            // The loop rereads Count, so a tweener created from a completion callback during this
            // loop is ticked in the same frame.
            for (int i = 0; i < m_Tweeners.Count; i++)
            {
                if (m_Tweeners[i].m_IsActive)
                {
                    m_Tweeners[i].Tick(dt);
                }
            }
            // Removal waits until after the loop so indices stay valid while ticking.
            m_Tweeners.RemoveAll(tweener => !tweener.m_IsActive);
        }
    }
}

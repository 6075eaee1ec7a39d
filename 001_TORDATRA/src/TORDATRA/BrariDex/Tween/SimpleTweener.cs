/*
 * Runs one tween's timing and hands the normalized time to a typed core that eases it and writes
 * the value. SimpleTweener keeps the delay, elapsed time and completion state.
 * SimpleTweenerCore<T> derives from it, is also its own m_CoreTween, and picks a shared
 * TweenAction<T> for float, Vector2 or Color. The manager creates each tweener and calls Tick once
 * a frame while it is active; the chained setup calls take effect only before the first Tick.
 */
using UnityEngine;

using TORDATRA.BrariDex.Tween.Easing;

namespace TORDATRA.BrariDex.Tween
{
    public class SimpleTweener
    {
        internal delegate void CoreTickDelegate(float dt);
        SimpleTweenCallback m_OnComplete;

        float m_Elapsed;
        float m_Delay;

        internal float m_Duration;

        internal bool m_IsActive;

        internal bool m_HasCompleted;
        internal bool m_Started;

        internal ISimpleTweenCore m_CoreTween;

        /// <summary>
        /// Deactivates without running the completion callback; the manager drops the tweener on
        /// its next Update.
        /// </summary>
        public void Stop() => m_IsActive = false;

        /// <summary>
        /// Jumps to the end value and fires the callback. Does nothing on a tween that is stopped
        /// or already done.
        /// </summary>
        public void Complete()
        {
            if (!m_IsActive)
            {
                return;
            }
            m_CoreTween.CoreTick(1f);
            Completed();
        }

        internal void Tick(float dt)
        {
            if (!m_Started)
            {
                m_Started = true;
            }

            // Delay overshoot carries into elapsed time. With a delay of 0.05 and 0.03 s frames,
            // the first tick leaves 0.02 and the second -0.01. The third tick then adds 0.03 +
            // 0.01 = 0.04 to elapsed.
            if (m_Delay > 0)
            {
                m_Delay -= dt;
                return;
            }
            else if (m_Delay < 0)
            {
                dt += -m_Delay;
                m_Delay = 0;
            }

            m_Elapsed += dt;
            // Min returns exactly 1 once elapsed reaches the duration, so the equality test below
            // holds on that tick.
            float t = m_Elapsed / m_Duration;
            t = Mathf.Min(1f, t);
            m_CoreTween.CoreTick(t);

            if (t == 1f)
            {
                Completed();
            }
        }

        void Completed()
        {
            m_HasCompleted = true;
            m_IsActive = false;
            m_OnComplete?.Invoke();
        }

        public SimpleTweener OnComplete(SimpleTweenCallback onComplete)
        {
            // Replaces any earlier callback; only one is kept.
            m_OnComplete = onComplete;
            return this;
        }

        public SimpleTweener SetRelative()
        {
            if(m_Started)
            {
                return this;
            }

            // Turns the end value into start + end. Each call before the first tick adds the start
            // again.
            m_CoreTween.SetRelativeCore();
            return this;
        }

        public SimpleTweener SetEase(Ease ease)
        {
            if (m_Started)
            {
                return this;
            }

            m_CoreTween.SetEaseCore(ease);
            return this;
        }

        public SimpleTweener SetDelay(float delay)
        {
            if (m_Started)
            {
                return this;
            }

            m_Delay = delay;
            return this;
        }
    }

    internal class SimpleTweenerCore<T> : SimpleTweener, ISimpleTweenCore
    {
        internal T m_StartValue, m_EndValue;
        internal SimpleGetter<T> m_Getter;
        internal SimpleSetter<T> m_Setter;

        TweenAction<T> m_TweenAction;
        Ease m_Ease;

        /// <summary>
        /// Static fields of a generic class are separate per T, so each closed core type caches its
        /// own action. For any other T, GetTweenAction returns null.
        /// </summary>
        static ITweenAction m_FloatTweenAction, m_Vector2TweenAction, m_ColorTweenAction;

        public void Init()
        {
            m_TweenAction = GetTweenAction();
        }

        public void CoreTick(float t)
        {
            // Eases t with m_Ease, which holds its default value until SetEase is called.
            var easedT = SimpleEasing.GetEasedValue(0, 1f, t, m_Ease);
            m_TweenAction.Set(easedT, m_StartValue, m_EndValue, m_Setter);
        }

        public static TweenAction<T> GetTweenAction()
        {
            ITweenAction _tweenAction = null;
            var type = typeof(T);
            if (type == typeof(float))
            {
                if (m_FloatTweenAction == null)
                {
                    m_FloatTweenAction = new FloatTween();
                }
                _tweenAction = m_FloatTweenAction;
            }
            else if (type == typeof(Vector2))
            {
                if(m_Vector2TweenAction == null)
                {
                    m_Vector2TweenAction = new Vector2Tween();
                }
                _tweenAction = m_Vector2TweenAction;
            }
            else if(type == typeof(Color))
            {
                if(m_ColorTweenAction == null)
                {
                    m_ColorTweenAction = new ColorTween();
                }
                _tweenAction = m_ColorTweenAction;
            }

            return _tweenAction as TweenAction<T>;
        }

        public void SetRelativeCore()
        {
            m_EndValue = m_TweenAction.Add(m_StartValue, m_EndValue);
        }

        public void SetEaseCore(Ease ease)
        {
            m_Ease = ease;
        }
    }
}

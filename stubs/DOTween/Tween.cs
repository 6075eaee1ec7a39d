// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): real tweens that advance over time, ease, loop and call back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only a few of DOTween's eases; Unset renders as OutQuad, which is DOTween's default ease.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InBack, OutBack, InBounce }
    /// <summary>
    /// DOTween's Incremental loop type is absent here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object id, target;
        internal float delay, duration, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative, unscaled, started, playing = true, completed, killed, sequenced;
        internal TweenCallback onComplete;

        protected Tween() { DOTweenComponent.Add(this); }

        internal float FullDuration => duration * Math.Max(loops, 1);
        protected abstract void Startup();
        protected abstract void Render(float loopPosition);

        /// <summary>Advances by dt (the delay first); false once the last loop has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!playing) return true;
            if (delay > 0f) { delay -= dt; if (delay > 0f) return true; dt = -delay; delay = 0f; }
            return GotoPosition(position + dt);
        }

        /// <summary>Takes the start values on first use, renders the elapsed time pos (all loops), completes at the end.</summary>
        internal bool GotoPosition(float pos)
        {
            if (!started) { started = true; Startup(); }
            position = pos;
            bool done = loops >= 0 && pos >= FullDuration;
            int loop = 0;
            float p = 0f;
            if (done) { loop = Math.Max(loops, 1) - 1; p = duration; }
            else if (duration > 0f) { loop = (int)(pos / duration); p = pos - loop * duration; }
            Render(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - p : p);
            if (done && !completed) { completed = true; onComplete?.Invoke(); }
            return !done;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                default: return -t * (t - 2f); // OutQuad, and Unset (the default ease)
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    /// <summary>Tweens a value through a getter and setter; floats ride in the x of a Vector3.</summary>
    public class Tweener : Tween
    {
        readonly Func<Vector3> _get;
        readonly Action<Vector3> _set;
        readonly Vector3 _endValue;
        Vector3 _from, _to;

        internal Tweener(Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, object target)
        {
            _get = get; _set = set; _endValue = endValue; this.duration = duration; this.target = target;
        }

        internal static Tweener Float(Func<float> get, Action<float> set, float endValue, float duration, object target)
            => new Tweener(() => new Vector3(get(), 0f, 0f), v => set(v.x), new Vector3(endValue, 0f, 0f), duration, target);

        protected override void Startup()
        {
            _from = _get();
            _to = isRelative ? _from + _endValue : _endValue;
        }

        protected override void Render(float loopPosition)
        {
            float t = Evaluate(ease, duration > 0f ? loopPosition / duration : 1f);
            _set(t == 1f ? _to : t == 0f ? _from : _from + (_to - _from) * t);
        }
    }

    /// <summary>Plays appended tweens and intervals one after another.</summary>
    public class Sequence : Tween
    {
        /// <summary>
        /// Only Append and AppendInterval add to this sequence, unlike DOTween, whose Sequence also
        /// has Join, Insert, Prepend and callback inserts.
        /// </summary>
        readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();

        public Sequence Append(Tween t)
        {
            t.sequenced = true;
            _items.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        protected override void Startup() { }

        /// <summary>
        /// A child that has completed is never rendered again, so a looping sequence replays its
        /// children only on its first pass, unlike DOTween, which replays them on each loop.
        /// </summary>
        protected override void Render(float loopPosition)
        {
            foreach (KeyValuePair<float, Tween> item in _items)
                if (loopPosition >= item.Key && !item.Value.completed && !item.Value.killed)
                    item.Value.GotoPosition(Math.Min(loopPosition - item.Key, item.Value.FullDuration));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t;
        }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        /// <summary>Jumps to the time `to` (delay skipped), rendering it now; pauses unless andPlay.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t.killed) return;
            t.delay = 0f;
            t.playing = andPlay;
            if (!t.GotoPosition(Math.Max(to, 0f))) t.killed = true;
        }
    }
}

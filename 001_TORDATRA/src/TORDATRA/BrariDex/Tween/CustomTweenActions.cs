/*
 * Per-type interpolation used by the tween cores. Set writes the blend of start and end at a
 * position through the setter, and Add combines two values for relative tweens.
 */
using UnityEngine;

namespace TORDATRA.BrariDex.Tween
{
    internal abstract class TweenAction<T> : ITweenAction
    {
        public abstract void Set(float position, T startValue, T endValue, SimpleSetter<T> setter);

        public abstract T Add(T value, T addition);
    }

    internal class FloatTween : TweenAction<float>
    {
        public override float Add(float value, float addition) => value + addition;

        public override void Set(float position, float startValue, float endValue, SimpleSetter<float> setter)
        {
            try
            {
                // Mathf.Lerp clamps position to [0, 1], so eased values past 1 do not overshoot.
                // Any exception from the setter is caught and dropped, so the tween still runs to
                // completion.
                setter(Mathf.Lerp(startValue, endValue, position));
            }
            catch
            {
            }
        }
    }

    internal class Vector2Tween : TweenAction<Vector2>
    {
        public override Vector2 Add(Vector2 value, Vector2 addition) => value + addition;

        public override void Set(float position, Vector2 startValue, Vector2 endValue, SimpleSetter<Vector2> setter)
        {
            try
            {
                setter(Vector2.Lerp(startValue, endValue, position));
            }
            catch
            {
            }
        }
    }
}

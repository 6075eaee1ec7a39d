/*
 * Abstract scene component that draws a fortune wheel: subclasses lay out slices in FillRewards
 * and, in LaunchSpinAnimation, drive the shared SpinAnimation enumerator one step per frame before
 * calling onComplete. SpinAnimation turns a wheel transform in three phases. First comes a
 * curve-eased spin of several full turns that lands at a random point inside the target slice,
 * then an idle wait, then a slerp onto the slice's exact center. Each step yields true during the
 * first two phases and false during the final adjust, so the caller can tell them apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace TORDATRA.BrariDex
{
    public abstract class FortuneWheelObject : MonoBehaviour
    {
        [SerializeField]
        protected float _duration = 3f;
        [SerializeField]
        protected float _ajustSpeed = 10f;
        [Header("Spin")]
        [SerializeField]
        protected AnimationCurve _rotationCurve = null;
        [SerializeField]
        protected int _rotationCount = 5;
        [SerializeField]
        protected float _endToAjustInterval = 1f;
        /// <summary>
        /// Fraction of one slice angle used for the random landing offset; with 8 slices (45
        /// degrees) and 0.45 the wheel lands up to 20.25 degrees either side of the slice center,
        /// which stays inside the slice.
        /// </summary>
        [SerializeField]
        protected float _randomOffsetRange = 0.45f;

        [SerializeField]
        protected AudioClip _spinAnimationEndAudioClip = null;

        public abstract void FillRewards(IList<FortuneWheelReward> rewards);

        public abstract void LaunchSpinAnimation(FortuneWheelReward reward, Action onComplete);

        public virtual bool CanSpin()
        {
            return true;
        }

        protected System.Collections.Generic.IEnumerator<bool> SpinAnimation(Transform wheel, int index, bool isClockwise, int pieCount, bool takeBaseAngleOffsetIntoAccount = false) //bool can be used because yield return true always return as true in a bool coroutine
        {
            float pieAngle = 360f / pieCount;

            #region Spin rotation
            Vector3 euler = wheel.localEulerAngles;
            float baseAngle = wheel.localEulerAngles.z;
            float angle = index * pieAngle + UnityEngine.Random.Range(-pieAngle * _randomOffsetRange, pieAngle * _randomOffsetRange);
            if (takeBaseAngleOffsetIntoAccount) angle += baseAngle;
            // Example: a base of 30 and a target of 90 give a delta of 60.
            float deltaAngle = Mathf.DeltaAngle(baseAngle, angle);
            float totalAngle = (isClockwise ? -1f : 1f) * _rotationCount * 360f;
            if (isClockwise)
            {
                // A clockwise spin needs a negative extra turn, so a positive delta goes the long
                // way round: 60 becomes -300, and with 5 turns the total is -1800 - 300 = -2100
                // degrees.
                totalAngle += deltaAngle <= 0f ? deltaAngle : -360f + deltaAngle;
            }
            else
            {
                // Counterclockwise mirrors this: a delta of 60 with 5 turns gives 1800 + 60 = 1860
                // degrees, and a negative delta such as -60 becomes 300.
                totalAngle += deltaAngle >= 0f ? deltaAngle : 360f + deltaAngle;
            }

            float progression = 0f;
            while (progression < 1f)
            {
                // The curve is meant to run from 0 to 1, so the wheel ends near baseAngle plus
                // totalAngle, which equals the target angle modulo 360.
                euler.z = baseAngle + _rotationCurve.Evaluate(progression) * totalAngle;
                wheel.localEulerAngles = euler;

                progression += Time.deltaTime / _duration;
                yield return true;
            }
            #endregion

            #region Additional time
            if (_endToAjustInterval > 0f)
            {
                float t = 0f;
                while (t < _endToAjustInterval)
                {
                    t += Time.deltaTime;
                    yield return true;
                }
            }
            #endregion

            #region Final adjust
            Quaternion from = wheel.localRotation;
            // The adjust target drops the random offset and snaps the wheel to the slice center.
            float finalAngle = takeBaseAngleOffsetIntoAccount ? (baseAngle + index * pieAngle) : index * pieAngle;
            Quaternion target = Quaternion.Euler(0f, 0f, finalAngle);
            deltaAngle = Quaternion.Angle(from, target);
            progression = 0f;
            // If the wheel already sits on the target, duration is zero, progression becomes
            // infinite and the loop ends after one frame.
            float duration = deltaAngle / _ajustSpeed;
            while (progression < 1f)
            {
                wheel.localRotation = Quaternion.Slerp(from, target, progression);

                progression += Time.deltaTime / duration;

                yield return false;
            }
            // Set exactly after the loop, because progression can overshoot 1 or stop just short
            // of it.
            wheel.localRotation = target;

            if (_spinAnimationEndAudioClip != null)
            {
                SingletonMB<SoundManager>.instance.PlaySfx(_spinAnimationEndAudioClip);
            }
            #endregion
        }
    }
}

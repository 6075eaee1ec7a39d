/*
 * Lays out a radial prize wheel from a fixed set of slice visuals and spins it to a chosen reward.
 * After the first win it can shrink the wheel by removing that slice and spreading the rest to
 * close the gap. FillRewards must run before a spin: it resets every slice and rebuilds
 * _activePieProperties and _rewards so their indices match the slices. It also clears the shrink
 * and spin flags. LaunchSpinAnimation finds the reward's slice and runs SpinCoroutine, which steps
 * the base SpinAnimation and, on the frames it flags, the tip ticker; it then either blocks
 * further spins or runs ShrinkCoroutine before calling back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace TORDATRA.BrariDex
{
    public class ShrinkingFortuneWheelObject : FortuneWheelObject
    {
        /// <summary>
        /// Slice visuals in wheel order; slice i receives the i-th accepted reward in FillRewards.
        /// The array length N sets the slice angle 360/N and the fill 2/N.
        /// </summary>
        [SerializeField] protected PieProperty[] _pieProperties;
        [Header("Anim properties")]
        [SerializeField] protected float _tipAnimAngle = 30f;
        /// <summary>
        /// Progress units per second of a swing. A full swing is 2 units, so 30 gives about 0.067
        /// s.
        /// </summary>
        [SerializeField] protected float _tipAnimSpeed = 30f;
        [SerializeField] protected float _centerOffset = 0.1f;
        [Header("Shrinking")]
        [SerializeField] protected bool _couldShrink = true;
        [SerializeField] protected float _waitTimeBeforeShrink = 1f;
        [SerializeField] protected float _ringFadeOutTime = 0.2f;
        [SerializeField] protected float _shrinkTime = 2f;
        /// <summary>
        /// Slices still shown, in wheel order. ShrinkCoroutine indexes it with the same index used
        /// for _rewards and removes the won slice at its end.
        /// </summary>
        private List<PieProperty> _activePieProperties;
        [SerializeField] protected Transform _wheel = default;
        [SerializeField] protected Transform _tip = default;
        /// <summary>
        /// Set once the wheel has lost a slice; both AccordIndexToWheelRotation and SpinCoroutine
        /// read it.
        /// </summary>
        private bool _isShrinked = false;
        /// <summary>
        /// Cleared by the spin that follows a shrink, so with shrinking on, each FillRewards allows
        /// two spins.
        /// </summary>
        private bool _canSpin = true;

        [Header("Sound")]
        [SerializeField] protected AudioClip _tipAudioClip;

        /// <summary>
        /// Accepted rewards in slice order: index i is slice i until a shrink removes one entry
        /// here and the matching entry from _activePieProperties.
        /// </summary>
        protected List<FortuneWheelReward> _rewards;

        public bool IsShrinked() => _isShrinked;
        public override bool CanSpin() => _canSpin;

        /// <summary>
        /// Visual parts of one slice: the rotating root, the radial background image, the reward
        /// display and the ring image.
        /// </summary>
        [System.Serializable]
        protected struct PieProperty
        {
            public Transform pieTransform;
            public Image background;
            public FortuneWheelRewardItem elements;
            public Image ring;

            public PieProperty(Transform _pieTransform, Image _background, FortuneWheelRewardItem _elements, Image _ring)
            {
                pieTransform = _pieTransform;
                background = _background;
                elements = _elements;
                ring = _ring;
            }
        }

        private void Awake()
        {
            // FillRewards also creates this list if it is still null, for a call made before
            // Awake.
            _activePieProperties = new List<PieProperty>();
        }

        /// <summary>
        /// Fills the rewards in the _pieProperties
        /// </summary>
        /// <param name="rewards"> Fortune wheel rewards</param>
        public override void FillRewards(IList<FortuneWheelReward> rewards)
        {
            if (_activePieProperties == null)
            {
                _activePieProperties = new List<PieProperty>();
            }
            _activePieProperties.Clear();

            // The wheel returns to zero rotation, so the slice layout below is relative to an
            // unturned wheel.
            _wheel.localRotation = Quaternion.identity;

            float angle = 0f;
            // With 8 slices: interval is 45 degrees, fillAmountUnit is 0.25, and each background
            // turns by -45 + 45 * 0.25 = -33.75 degrees.
            float interval = 360f / _pieProperties.Length;
            float fillAmountUnit = 2f / _pieProperties.Length;
            for (int i = 0; i < _pieProperties.Length; i++)
            {
                _activePieProperties.Add(_pieProperties[i]);
                _pieProperties[i].background.fillAmount = fillAmountUnit;
                _pieProperties[i].background.transform.localRotation = Quaternion.AngleAxis(-interval + interval * fillAmountUnit, Vector3.forward);
                // Slices run clockwise from 0: slice i sits at -i * interval, and its ring sits
                // half an interval past that.
                _pieProperties[i].pieTransform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
                _pieProperties[i].ring.transform.localRotation = Quaternion.AngleAxis(angle + interval * 0.5f, Vector3.forward);
                _pieProperties[i].ring.color = Color.white;
                _pieProperties[i].elements.gameObject.SetActive(true);
                angle -= interval;
            }

            _rewards = new List<FortuneWheelReward>();
            // j counts accepted rewards and is the next slice to fill.
            int j = 0;
            // Rewards of any other type, or null ones, take no slice, do not advance j and are left
            // out of _rewards, so its indices stay those of the slices.
            // Supplying more matching rewards than _pieProperties has entries throws.
            for (int i = 0; i < rewards.Count; i++)
            {
                FortuneWheelReward r = rewards[i];
                if (r is CurrencyFortuneWheelReward && r != null)
                {
                    CurrencyFortuneWheelReward cr = r as CurrencyFortuneWheelReward;
                    _pieProperties[j++].elements.SetParameters(FortuneWheelRewardItem.RewardType.Currency, null, cr.amount.ToString());
                    _rewards.Add(r);
                }
                else if (r is XpFortuneWheelReward && r != null)
                {
                    XpFortuneWheelReward xpr = r as XpFortuneWheelReward;
                    _pieProperties[j++].elements.SetParameters(FortuneWheelRewardItem.RewardType.Xp, null, xpr.amount.ToString());
                    _rewards.Add(r);
                }
                else if (r is SkinFortuneWheelReward && r != null)
                {
                    SkinFortuneWheelReward pr = r as SkinFortuneWheelReward;
                    SkinData skin = pr.skin;
                    _pieProperties[j++].elements.SetParameters(FortuneWheelRewardItem.RewardType.Skin, skin.sprite, null);
                    _rewards.Add(r);
                }
            }

            // Every fill restores a full, spinnable wheel.
            _isShrinked = false;
            _canSpin = true;
        }

        /// <summary>
        /// Turns a reward's slice index into a slice offset from the wheel's current rotation. With
        /// 8 slices, unshrunk, z = 90 degrees and clockwise: 90 / 45 rounds to 2, so index 3
        /// becomes (3 - 2 + 8) % 8 = 1. Adding pieCounts before % brings a negative difference such
        /// as 1 - 3 back to 6.
        /// </summary>
        private int AccordIndexToWheelRotation(int index, bool isClockwise, int pieCounts)
        {
            // The wheel stands where the last spin left it, in slices of that spin: one more slice
            // than now once the wheel has shrunk.
            var itv = 360f / (_isShrinked ? pieCounts + 1 : pieCounts);
            var zrot = _wheel.localRotation.eulerAngles.z;
            return ((isClockwise ? index - Mathf.RoundToInt(zrot / itv) : index + Mathf.RoundToInt(zrot / itv)) + pieCounts) % pieCounts;
        }

        public override void LaunchSpinAnimation(FortuneWheelReward reward, System.Action onComplete)
        {
            // The reward is matched with ==. If none matches, no spin starts and onComplete is
            // never invoked.
            for (int i = 0; i < _rewards.Count; i++)
            {
                if (_rewards[i] == reward)
                {
                    StartCoroutine(SpinCoroutine(i, onComplete));
                    break;
                }
            }
        }

        protected IEnumerator SpinCoroutine(int index, System.Action onComplete)
        {
            // From here on, index is the wheel-relative value; it is also the one removed from
            // _rewards and passed to the shrink.
            index = AccordIndexToWheelRotation(index, true, _rewards.Count);
            var spinAnim = SpinAnimation(_wheel, index, true, _rewards.Count, takeBaseAngleOffsetIntoAccount: true);
            // AnimateTip reads _rewards.Count before any removal, so its crossings match the
            // slices on the wheel during this spin.
            var tipAnim = AnimateTip(true);
            // The spin enumerator is driven by hand, one step per frame. The tip enumerator
            // advances only on frames whose step yields true, and it is dropped when the spin
            // ends, since it never finishes by itself.
            while (spinAnim.MoveNext())
            {
                if (spinAnim.Current)
                {
                    tipAnim.MoveNext();
                }
                yield return null;
            }

            // Resets the tip, which may be mid-swing when the spin stops.
            _tip.localRotation = Quaternion.identity;

            // A spin that starts on a shrunk wheel is its last: CanSpin then stays false until the
            // next FillRewards.
            if (_isShrinked)
            {
                _canSpin = false;
            }
            if (!_isShrinked && _couldShrink)
            {
                yield return new WaitForSeconds(_waitTimeBeforeShrink);
                // The won reward leaves _rewards before the shrink, which removes the same slot
                // from _activePieProperties at its end.
                _rewards.RemoveAt(index);

                // Waiting on the nested coroutine means onComplete fires only after the shrink
                // animation ends.
                yield return StartCoroutine(ShrinkCoroutine(index, true));
            }
            onComplete?.Invoke();
        }

        /// <summary>
        /// Fades out the ring of the slice at index and hides its reward. Then, over _shrinkTime,
        /// it narrows that slice to nothing while the other slices widen from 2/N to 2/(N-1) fill
        /// and turn to close the gap.
        /// </summary>
        private IEnumerator ShrinkCoroutine(int index, bool clockwise)
        {
            float t = 0f;
            // Ring alpha falls linearly from 1 to 0 over _ringFadeOutTime and is then set to
            // exactly 0.
            while (t < _ringFadeOutTime)
            {
                _activePieProperties[index].ring.color = new Color(1f, 1f, 1f, (_ringFadeOutTime - t) / _ringFadeOutTime);
                t += Time.deltaTime;
                yield return null;
            }
            _pieProperties[index].elements.gameObject.SetActive(false);
            _activePieProperties[index].ring.color = new Color(1f, 1f, 1f, 0f);

            Quaternion[] fromRotationsPies = new Quaternion[_activePieProperties.Count];
            Quaternion[] toReachRotationsPies = new Quaternion[_activePieProperties.Count];
            Quaternion[] fromRotationsBackgrounds = new Quaternion[_activePieProperties.Count];
            Quaternion[] toReachRotationsBackgrounds = new Quaternion[_activePieProperties.Count];
            Quaternion[] fromRotationsRings = new Quaternion[_activePieProperties.Count];
            Quaternion[] toReachRotationsRings = new Quaternion[_activePieProperties.Count];
            // With 8 active slices, fill goes from 0.25 to 2/7 ≈ 0.2857, and each background and
            // ring turns by (0.2857 - 0.25) * 90 ≈ 3.21 degrees in the spin direction.
            float fromFillAmount = 2f / _activePieProperties.Count;
            float toReachFillAmount = 2f / (_activePieProperties.Count - 1);
            for (int i = 0; i < _activePieProperties.Count; i++)
            {
                fromRotationsPies[i] = _activePieProperties[i].pieTransform.localRotation;
                fromRotationsRings[i] = _activePieProperties[i].ring.transform.localRotation;
                fromRotationsBackgrounds[i] = _activePieProperties[i].background.transform.localRotation;

                Quaternion offsetQuaternion = clockwise ?
                    Quaternion.AngleAxis((toReachFillAmount - fromFillAmount) * 180f * 0.5f, Vector3.forward) :
                    Quaternion.AngleAxis(-(toReachFillAmount - fromFillAmount) * 180f * 0.5f, Vector3.forward);
                // The removed slice keeps its root rotation; only its ring and background take the
                // small offset.
                if (i == index)
                {
                    toReachRotationsPies[i] = _activePieProperties[i].pieTransform.localRotation;
                    toReachRotationsRings[i] = _activePieProperties[i].ring.transform.localRotation * offsetQuaternion;
                    toReachRotationsBackgrounds[i] = _activePieProperties[i].background.transform.localRotation * offsetQuaternion;
                }
                else
                {
                    float pieSize = 360f / _activePieProperties.Count;
                    // Unwraps the index so slices are counted from the removed one in the spin
                    // direction; nextIndex then runs from 1 to N-1.
                    int copyRotationIndex = i;
                    if (copyRotationIndex < index && clockwise)
                    {
                        copyRotationIndex += _activePieProperties.Count;
                    }
                    else if (copyRotationIndex > index && !clockwise)
                    {
                        copyRotationIndex -= _activePieProperties.Count;
                    }
                    int nextIndex = clockwise ? copyRotationIndex - index : index - copyRotationIndex;
                    // The slice next to the gap turns a full pieSize and the farthest turns the
                    // least. With N = 8 and index 2, slice 3 has nextIndex 1 and turns 45 degrees.
                    // Slice 1 unwraps to 9, has nextIndex 7 and turns 45 - 6 * 45 / 7 ≈ 6.43
                    // degrees.
                    Quaternion offsetPieQuaternion = Quaternion.AngleAxis(pieSize - (nextIndex - 1) * pieSize / (_activePieProperties.Count - 1), Vector3.forward);
                    toReachRotationsPies[i] = _activePieProperties[i].pieTransform.localRotation * offsetPieQuaternion;
                    toReachRotationsRings[i] = _activePieProperties[i].ring.transform.localRotation * offsetPieQuaternion * offsetQuaternion;
                    toReachRotationsBackgrounds[i] = _activePieProperties[i].background.transform.localRotation * offsetQuaternion;
                }
            }

            // t counts down from _shrinkTime, so progress is (_shrinkTime - t) / _shrinkTime,
            // running from 0 to 1.
            t = _shrinkTime;
            while (t >= 0)
            {
                for (int i = 0; i < _activePieProperties.Count; i++)
                {
                    if (i != index)
                    {
                        float fillAmount = Mathf.Lerp(fromFillAmount, toReachFillAmount, (_shrinkTime - t) / _shrinkTime);
                        _activePieProperties[i].background.fillAmount = fillAmount;
                        _activePieProperties[i].ring.transform.localRotation = Quaternion.Lerp(fromRotationsRings[i], toReachRotationsRings[i], (_shrinkTime - t) / _shrinkTime);
                    }
                    else
                    {
                        // The removed slice's fill shrinks to 0 instead.
                        float fillAmount = Mathf.Lerp(fromFillAmount, 0, (_shrinkTime - t) / _shrinkTime);
                        _activePieProperties[i].background.fillAmount = fillAmount;
                    }
                    _activePieProperties[i].pieTransform.localRotation = Quaternion.Lerp(fromRotationsPies[i], toReachRotationsPies[i], (_shrinkTime - t) / _shrinkTime);
                    _activePieProperties[i].background.transform.localRotation = Quaternion.Lerp(fromRotationsBackgrounds[i], toReachRotationsBackgrounds[i], (_shrinkTime - t) / _shrinkTime);
                }
                // The frame with t exactly 0 applies the end pose at progress 1 before the slice
                // leaves _activePieProperties; removing it earlier would shift the indices this
                // loop uses.
                if (t == 0f)
                {
                    _activePieProperties.RemoveAt(index);
                    _isShrinked = true;
                    yield break;
                }
                // When t - deltaTime is negative the clamp yields 0, so a final frame with t == 0
                // is guaranteed and the loop cannot skip past the end pose.
                t = Mathf.Clamp(t - Time.deltaTime, 0f, t - Time.deltaTime);
                yield return null;
            }
        }

        /// <summary>
        /// Infinite enumerator. Each time it is stepped, it checks whether the wheel's rotation has
        /// crossed the next slice boundary; if so, it restarts a tip swing and plays the tip sound
        /// with a medium haptic.
        /// </summary>
        protected IEnumerator AnimateTip(bool isClockwise)
        {
            // With 8 rewards and the wheel at 0 degrees, a clockwise spin first watches for the
            // boundary at (0 + 360 - 22.5) % 360 = 337.5 degrees.
            float tipInterval = 360f / _rewards.Count;
            float nextAngle;
            if (isClockwise)
            {
                nextAngle = (_wheel.localEulerAngles.z + 360 - tipInterval * 0.5f) % 360;
            }
            else
            {
                nextAngle = (_wheel.localEulerAngles.z + tipInterval * 0.5f) % 360;
            }
            // The first step only sets nextAngle; crossing checks start from the second step.
            yield return null;
            float tipAnimProgression = -1;

            Quaternion from = _tip.localRotation;
            Quaternion to = Quaternion.Euler(0, 0, (isClockwise ? 1 : -1) * _tipAnimAngle);

            float tmpAngle = _wheel.localEulerAngles.z;
            float angle = _wheel.localEulerAngles.z;
            while (true)
            {
                tmpAngle = angle;
                angle = _wheel.localEulerAngles.z;
                if (angle < 0)
                {
                    angle += 360;
                }
                if (isClockwise)
                {
                    // A crossing is either the angle reaching nextAngle from less than one
                    // interval below it, or a wrap: both angles are above nextAngle yet the angle
                    // grew, as when it jumps from near 0 to near 360.
                    if ((angle <= nextAngle && nextAngle - angle < tipInterval) || (tmpAngle > nextAngle && angle > nextAngle && angle > tmpAngle))
                    {
                        // The watched boundary moves one slice back, wrapped into [0, 360).
                        nextAngle -= tipInterval;
                        if (nextAngle < 0)
                        {
                            nextAngle += 360;
                        }
                        tipAnimProgression = 0;

                        // Both the sound and the haptic depend only on the clip being set.
                        if (_tipAudioClip != null)
                        {
                            SoundManager.instance.PlaySfx(_tipAudioClip);
                            Vibration.Haptic(Haptic.FeedbackMode.Impact_Medium);
                        }
                    }
                }
                else
                {
                    // Counter-clockwise mirror of the clockwise test.
                    if ((angle >= nextAngle && angle - nextAngle < tipInterval) || (tmpAngle < nextAngle && angle < nextAngle && angle < tmpAngle))
                    {
                        nextAngle += tipInterval;
                        if (nextAngle >= 360)
                        {
                            nextAngle -= 360;
                        }
                        tipAnimProgression = 0;

                        if (_tipAudioClip != null)
                        {
                            SoundManager.instance.PlaySfx(_tipAudioClip);
                            Vibration.Haptic(Haptic.FeedbackMode.Impact_Medium);
                        }
                    }
                }
                // A swing runs progress from 0 to 2. PingPong maps it to 0→1→0, so the tip slerps
                // out to _tipAnimAngle and back. It then snaps to from and, with progress at -1,
                // waits for the next crossing.
                if (tipAnimProgression >= 0 && tipAnimProgression <= 2)
                {
                    tipAnimProgression += Time.deltaTime * _tipAnimSpeed;
                    float s = Mathf.PingPong(tipAnimProgression, 1f);
                    _tip.localRotation = Quaternion.Slerp(from, to, s);
                    if (tipAnimProgression > 2)
                    {
                        tipAnimProgression = -1;
                        _tip.localRotation = from;
                    }
                }
                yield return null;
            }
        }
    }
}

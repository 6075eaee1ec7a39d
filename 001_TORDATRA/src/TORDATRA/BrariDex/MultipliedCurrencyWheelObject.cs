/*
 * Scene view for the two-spin currency wheel: a small inner wheel of currency slices and a large
 * outer wheel of multiplier slices, which idle in opposite directions until each has been spun.
 * FillRewards expects the list built by MultipliedCurrencyWheel.Clear, with currencies first and
 * multipliers after. It writes the labels, highlights the largest value on each wheel, resets
 * masks and pickers, and randomizes both wheel angles. LaunchSpinAnimation picks the wheel from
 * the reward kind and finds the slice index. SpinAndHighlightWheel then drives the base spin,
 * plays tick sounds, swaps masks and pickers, and finally calls onComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    public class MultipliedCurrencyWheelObject : FortuneWheelObject
    {
        /// <summary>
        /// Points left (up turned 90 degrees about z); each wheel image is rotated from this
        /// direction onto its highlighted slice.
        /// </summary>
        readonly Vector3 RED_DIRECTION = Quaternion.Euler(0f, 0f, 90f) * Vector3.up; //Z = 0f

        [SerializeField]
        protected AudioClip _fakeTipAudioClip = null;
        [SerializeField]
        protected AnimationCurve _fakeTipAnimationCurve = null;

        [SerializeField]
        protected float _idleTurnSpeed = 50f;
        [Header("UI References")]
        [SerializeField]
        protected GameObject[] _multipliers = null;
        [SerializeField]
        protected GameObject[] _currencies = null;
        /// <summary>
        /// Number of tick sounds a full spin can play; 20 places a threshold every 0.05 along the
        /// tip curve.
        /// </summary>
        [SerializeField]
        protected int _fakeTipNumberInAWheelSpin = 20;
        [SerializeField]
        protected Transform _smallWheelRotatingPart = null;
        [SerializeField]
        protected Transform _largeWheelRotatingPart = null;
        [SerializeField]
        protected Image _smallWheelImg = null;
        [SerializeField]
        protected Image _largeWheelImg = null;
        [SerializeField]
        protected Image _smallWheelMask = null;
        [SerializeField]
        protected Image _largeWheelMask = null;
        [SerializeField]
        protected Image _centerWheelMask = null;
        [SerializeField]
        protected float _selectedMaskFillAmount = 0.87f;
        [SerializeField]
        protected Color _disabledColor;
        [SerializeField]
        protected Color _maxValueColor;

        [SerializeField]
        protected GameObject _smallWheelPicker = null;
        [SerializeField]
        protected GameObject _largeWheelPicker = null;
        [SerializeField]
        protected GameObject _completeWheelPicker = null;

        protected Image[] _multiplierBgs = null;
        protected Image[] _currencyBgs = null;

        /// <summary>
        /// Base colors let each fill undo a highlight left by an earlier fill.
        /// </summary>
        protected Color[] _multiplierBaseColors = null;
        protected Color[] _currencyBaseColors = null;

        protected Text[] _multiplierTexts = null;
        protected Text[] _currencyTexts = null;

        private Transform _lastCurrency = null;
        private Transform _lastMultiplier = null;
        private IList<FortuneWheelReward> _rewards = null;
        /// <summary>
        /// Each flag stops its wheel's idle rotation once a spin on that wheel has been launched;
        /// FillRewards and OnDisable reset them.
        /// </summary>
        private bool isSmallSpinDone = false;
        private bool isLargeSpinDone = false;

        private bool _initialized = false;

        /// <summary>
        /// Idle turning at _idleTurnSpeed degrees per second, with the two wheels going in opposite
        /// directions until each one's spin starts.
        /// </summary>
        void Update()
        {
            Vector3 dir = Vector3.forward;

            if (!isSmallSpinDone)
            {
                _smallWheelRotatingPart.Rotate(dir * 

                Time.deltaTime * _idleTurnSpeed);
            }
            if (!isLargeSpinDone)
            {
                _largeWheelRotatingPart.Rotate(-dir * Time.deltaTime * _idleTurnSpeed);
            }
        }
        /// <summary>
        /// Clearing the flags lets both wheels idle again the next time the object is enabled.
        /// </summary>
        void OnDisable()
        {
            isSmallSpinDone = isLargeSpinDone = false;
            _lastCurrency = _lastMultiplier = null;
        }
        public override void FillRewards(IList<FortuneWheelReward> rewards)
        {
            // Component lookups run only while the caches are empty. Each slice object needs a
            // Text and an Image among its children, and the first Image found, which can be the
            // object's own, is taken as the background.
            if (_multiplierTexts == null)
            {
                _multiplierTexts = new Text[_multipliers.Length];
                _multiplierBgs = new Image[_multipliers.Length];
                // Base colors are captured only on the very first fill, before any highlight has
                // recolored a background.
                if (!_initialized)
                {
                    _multiplierBaseColors = new Color[_multipliers.Length];
                }
                for (int m = 0; m < _multipliers.Length; m++)
                {
                    _multiplierTexts[m] = _multipliers[m].GetComponentInChildren<Text>();
                    _multiplierBgs[m] = _multipliers[m].GetComponentInChildren<Image>();
                    if (!_initialized)
                    {
                        _multiplierBaseColors[m] = _multiplierBgs[m].color;
                    }
                }
                _currencyTexts = new Text[_currencies.Length];
                _currencyBgs = new Image[_currencies.Length];
                if (!_initialized)
                {
                    _currencyBaseColors = new Color[_currencies.Length];
                }
                for (int c = 0; c < _currencies.Length; c++)
                {
                    _currencyTexts[c] = _currencies[c].GetComponentInChildren<Text>();
                    _currencyBgs[c] = _currencies[c].GetComponentInChildren<Image>();
                    if (!_initialized)
                    {
                        _currencyBaseColors[c] = _currencyBgs[c].color;
                    }
                }
            }

            isSmallSpinDone = isLargeSpinDone = false;

            _rewards = rewards;

            // The split point comes from the first reward, which MultipliedCurrencyWheel.Clear
            // stamped with the currency count, so Clear must have run and rewards[0] must be a
            // currency reward.
            int firstMultiplierIndex = (rewards[0] as MultipliableCurrencyWheelReward).firstMultiplierIndex;

            // Every background is first reset to its base color; ties keep the first slice with
            // the largest value, and if all amounts are 0 or less, slice 0 is highlighted.
            int maxValue = 0;
            int maxIndex = 0;
            for (int c = 0; c < firstMultiplierIndex; c++)
            {
                MultipliableCurrencyWheelReward currencyReward = rewards[c] as MultipliableCurrencyWheelReward;
                _currencyTexts[c].text = currencyReward.currencyAmount.ToString();

                _currencyBgs[c].color = _currencyBaseColors[c];

                if (currencyReward.currencyAmount > maxValue)
                {
                    maxValue = currencyReward.currencyAmount;
                    maxIndex = c;
                }
            }
            _currencyBgs[maxIndex].color = _maxValueColor;

            // Example: a highlight at slice 2 of 8 gives 90 degrees, and the image is turned so
            // that its red direction faces 90 degrees clockwise from up.
            float angle = maxIndex * 360f / firstMultiplierIndex; //Works only if every multiplier have the same size
            _smallWheelImg.transform.localRotation = Quaternion.FromToRotation(RED_DIRECTION, Quaternion.Euler(0f, 0f, -angle) * Vector3.up);


            maxValue = maxIndex = 0;
            // Multipliers fill the rest of the list; m indexes both the slice objects and the
            // position after firstMultiplierIndex in rewards.
            int count = rewards.Count - firstMultiplierIndex;
            for (int m = 0; m < count; m++)
            {
                MultipliableCurrencyWheelReward multiplierReward = rewards[m + firstMultiplierIndex] as MultipliableCurrencyWheelReward; //Dont subtracts the currency from index
                _multiplierTexts[m].text = string.Format("X {0}", multiplierReward.multiplierAmount);

                _multiplierBgs[m].color = _multiplierBaseColors[m];

                if (multiplierReward.multiplierAmount > maxValue)
                {
                    maxValue = multiplierReward.multiplierAmount;
                    maxIndex = m;
                }
            }
            _multiplierBgs[maxIndex].color = _maxValueColor;

            angle = maxIndex * 360f / count; //Works only if every multiplier have the same size
            _largeWheelImg.transform.localRotation = Quaternion.FromToRotation(RED_DIRECTION, Quaternion.Euler(0f, 0f, -angle) * Vector3.up);


            // Back to the first-spin state: only the large wheel is masked, and only the small
            // wheel's picker is shown.
            _smallWheelMask.gameObject.SetActive(false);
            _centerWheelMask.gameObject.SetActive(false);

            _largeWheelMask.fillAmount = 1f;
            _largeWheelMask.gameObject.SetActive(true);


            _smallWheelPicker.SetActive(true);
            _largeWheelPicker.SetActive(false);
            _completeWheelPicker.SetActive(false);

            // Random start angles vary the pose each round; the spin begins from here because
            // SpinAnimation reads the current angle.
            _smallWheelRotatingPart.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f));
            _largeWheelRotatingPart.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f));

            _initialized = true;
        }

        public override void LaunchSpinAnimation(FortuneWheelReward reward, Action onComplete)
        {
            var baseReward = reward as MultipliableCurrencyWheelReward;
            Transform wheel;
            bool isMultiplier = false;

            // Only a positive multiplierAmount selects the large wheel; marking that wheel as done
            // stops its idle turning so the spin can take over.
            if (baseReward.multiplierAmount > 0f)
            {
                wheel = _largeWheelRotatingPart.transform;
                isMultiplier = true;
                isLargeSpinDone = true;
            }
            else
            {
                wheel = _smallWheelRotatingPart.transform;
                isMultiplier = false;
                isSmallSpinDone = true;
            }

            // The slice index is the reward's position within its own section: multipliers are
            // offset by the number of currency slices, so the third multiplier maps to index 2 on
            // the large wheel.
            int offset = isMultiplier ? _currencyTexts.Length : 0;
            int pieCount = isMultiplier ? _multiplierTexts.Length : _currencyTexts.Length;
            for (int r = 0; r < _rewards.Count; r++)
            {
                if (reward == _rewards[offset + r])
                {
                    // The multiplier wheel spins clockwise, because isMultiplier is passed as
                    // SpinAnimation's isClockwise.
                    StartCoroutine(SpinAndHighlightWheel(wheel, r, isMultiplier, pieCount, onComplete));
                    break;
                }
            }
        }

        IEnumerator SpinAndHighlightWheel(Transform wheel, int index, bool isMultiplier, int pieCount, Action onComplete)
        {
            // Ticks count only on true steps, so none play during the final adjust. t tracks spin
            // time, and the curve at t / _duration is compared with a threshold that rises by 1 /
            // _fakeTipNumberInAWheelSpin after each tick, with at most one tick per frame.
            IEnumerator<bool> spinAnimation = SpinAnimation(wheel, index, isMultiplier, pieCount);
            float t = 0f;
            float initialTipInterval = 1f / _fakeTipNumberInAWheelSpin;
            float tipInterval = initialTipInterval;
            while (spinAnimation.MoveNext())
            {
                if (spinAnimation.Current && _fakeTipAudioClip != null) //Skip ajusting
                {
                    t += Time.deltaTime;
                    if (_fakeTipAnimationCurve.Evaluate(t / _duration) > tipInterval)
                    {
                        tipInterval += initialTipInterval;
                        SingletonMB<SoundManager>.instance.PlaySfx(_fakeTipAudioClip);
                    }
                }

                yield return null;
            }

            // After the currency spin, the small wheel and center are masked, the large mask is
            // hidden, and the large picker appears for the second spin.
            if (!isMultiplier)
            {
                _smallWheelMask.gameObject.SetActive(true);
                _centerWheelMask.gameObject.SetActive(true);
                _largeWheelMask.gameObject.SetActive(false);

                _largeWheelPicker.SetActive(true);

                //Show the currency that have been picked
                //Set parent to rotating part in order to rotate itself in an update loop
                _currencyTexts[index].transform.SetParent(_smallWheelRotatingPart);

                _lastCurrency = _currencyTexts[index].transform;
            }
            else
            {
                // After the multiplier spin, the large mask is only partly filled and just the
                // complete-wheel picker remains visible.
                _largeWheelMask.fillAmount = _selectedMaskFillAmount;
                _largeWheelMask.gameObject.SetActive(true);

                _largeWheelPicker.SetActive(false);
                _smallWheelPicker.SetActive(false);
                _completeWheelPicker.SetActive(true);

                //Show the multiplier that have been picked
                //Set parent to rotating part in order to rotate itself in an update loop
                _multiplierTexts[index].transform.SetParent(_largeWheelRotatingPart);

                _lastMultiplier = _multiplierTexts[index].transform;
            }

            // onComplete runs only once the whole spin has finished and the visuals have been
            // updated.
            if (onComplete != null)
            {
                onComplete();
            }

            yield break;
        }
    }
}

/*
 * Popup that shows the fortune wheel of whichever container's button was pressed. It drives spins,
 * rewarded-video spins and the countdown to the next free spin. A button press stores the
 * container, clears its wheel and shows the popup; OnShow then fills the wheel and calls Refresh,
 * which sets the spin button, the free or rewarded UI and the timer from the container and the
 * wheel. A spin hides both buttons until the wheel's callback. When the countdown ends, the wheel
 * is cleared, refilled and refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Diagnostics;
using TMPro;

namespace TORDATRA.BrariDex
{
    public class UnlimitedFortuneWheelPopup : Popup
    {
        [SerializeField] private FortuneWheelObject _fortuneWheelObject = default;
        [SerializeField] private Button _spinbutton = default;
        [SerializeField] private GameObject _spinUIElementsButton = default;
        [SerializeField] private GameObject _rewardedSpinUIElementsButton = default;
        [SerializeField] private bool _allowRewardedVideoSpin = true;
        [SerializeField] private CanvasGroup _timer = default;
        [SerializeField] private Text _timerText = default;

        [SerializeField] private bool _autoSpinAfterRewardedAds = false;
        [SerializeField] private LocalizationKey _titleLocalizationKey = default;

        protected UnlimitedFortuneWheelContainer _fortuneWheelContainer;
        protected Coroutine _currentTimerCoroutine;

        private CanvasGroup _spinBtnCanvasGroup;
        private CanvasGroup _mainBtnCanvasGroup;

        protected override void OnInitialize()
        {
            // The type argument tells PopupView which popup type to show; the static event reaches
            // every subscribed popup.
            UnlimitedFortuneWheelButton.onFortuneWheelButtonPressed += OnFortuneWheelButtonPressed<UnlimitedFortuneWheelPopup>;
            _spinbutton.onClick.AddListener(OnSpinButtonPressed);

            _spinBtnCanvasGroup = _spinbutton.GetComponent<CanvasGroup>();
            _mainBtnCanvasGroup = _mainButton.transform.parent.GetComponent<CanvasGroup>();
        }

        protected virtual void OnFortuneWheelButtonPressed<T>(UnlimitedFortuneWheelContainer fortuneWheelContainer) where T : UnlimitedFortuneWheelPopup
        {
            _fortuneWheelContainer = fortuneWheelContainer;
            // Runs before showing, so OnShow fills the wheel from the cleared state.
            _fortuneWheelContainer.wheel.Clear();
            PopupView.ShowPopup<T>();
        }

        protected override void OnShow()
        {
            _titleTextUI.text = LocalizationManager.instance.GetLocalizedString(_titleLocalizationKey);
            _mainBtnText.text = LocalizationManager.instance.GetLocalizedString(LocalizationKey.COMMON_CLOSE);

            _fortuneWheelObject.gameObject.SetActive(true);
            // FillRewards must come before Refresh: for the shrinking wheel, it resets CanSpin to
            // true.
            _fortuneWheelObject.FillRewards(_fortuneWheelContainer.wheel.GetAvailableRewards());

            _spinbutton.gameObject.SetActive(true);
            SetSpinButtonDisplay(true);

            _timer.gameObject.SetActive(true);
            SetUIElementsActive(true, false, true, false);
            gameObject.SetActive(true);

            Refresh();
        }

        private void OnSpinButtonPressed()
        {
            if (_fortuneWheelContainer.IsFreeSpinAvailable())
            {
                // Both buttons stay hidden and inactive until OnSpinComplete. container.Spin()
                // picks the reward, and the wheel only animates to it.
                SetSpinButtonDisplay(false);
                SetCloseButtonDisplay(false);
                _fortuneWheelObject.LaunchSpinAnimation(_fortuneWheelContainer.Spin(), OnSpinComplete);
            }
            else
            {
                // When WatchRewardedVideo returns false, the wheel is cleared and this popup is
                // queued again.
                if (!_fortuneWheelContainer.WatchRewardedVideo(OnWatchedVideo))
                {
                    _fortuneWheelContainer.wheel.Clear();

                    PopupView.QueuePopup(this);
                }
            }
        }

        private void OnSpinComplete()
        {
            SetSpinButtonDisplay(true);
            SetCloseButtonDisplay(true);
            Refresh();
        }

        private void OnWatchedVideo(bool result)
        {
            if (result)
            {
                if (_autoSpinAfterRewardedAds)
                {
                    // Re-enters the spin handler, which spins only if the container now reports a
                    // free spin.
                    OnSpinButtonPressed();
                }
                else
                {
                    Refresh();
                }
            }
            else
            {
                _fortuneWheelContainer.wheel.Clear();

                PopupView.QueuePopup(this);
            }
        }

        public override void OnClose()
        {
            StopTimer();
            SetCloseButtonDisplay(true);
            gameObject.SetActive(false);
        }

        private void StopTimer()
        {
            if (_currentTimerCoroutine != null)
            {
                StopCoroutine(_currentTimerCoroutine);
            }
            _currentTimerCoroutine = null;
        }

        private void SetSpinButtonDisplay(bool display)
        {
            _spinbutton.interactable = display;
            // Hidden by alpha rather than deactivated, so the button object stays active.
            _spinBtnCanvasGroup.alpha = display ? 1f : 0f;
        }

        private void SetCloseButtonDisplay(bool display)
        {
            _mainButton.interactable = display;
            _mainBtnCanvasGroup.alpha = display ? 1f : 0f;
        }

        /// <summary>
        /// Handles three states. A free spin on a spinnable wheel shows the free-spin elements and
        /// stops the timer. A spinnable wheel without a free spin shows the rewarded elements, and
        /// the button is usable only if rewarded spins are allowed. A wheel that cannot spin hides
        /// the button even when a free spin is ready. The timer shows in the last two states.
        /// </summary>
        private void Refresh()
        {
            if (_fortuneWheelContainer.IsFreeSpinAvailable() && _fortuneWheelObject.CanSpin())
            {
                SetSpinButtonDisplay(true);
                _spinUIElementsButton.SetActive(true);
                _rewardedSpinUIElementsButton.SetActive(false);
                _timer.alpha = 0f;
                StopTimer();
            }
            else
            {
                if (_fortuneWheelObject.CanSpin())
                {
                    SetSpinButtonDisplay(_allowRewardedVideoSpin);
                    _spinUIElementsButton.SetActive(false);
                    _rewardedSpinUIElementsButton.SetActive(true);
                }
                else
                {
                    SetSpinButtonDisplay(false);
                }
                _timer.alpha = 1f;
                
                // The countdown starts only while popupView is active and enabled.
                if (popupView.isActiveAndEnabled)
                {
                    // Any timer already running is stopped first, so only one countdown runs.
                    StopTimer();
                    _currentTimerCoroutine = StartCoroutine(UpdateTimer());
                }
            }
            SetCloseButtonDisplay(true);
        }

        private IEnumerator UpdateTimer()
        {
            // The remaining time is read once and then lowered by one second per real second,
            // without rereading the container.
            TimeSpan remainingTime = _fortuneWheelContainer.GetRemainingTimeUntilNextFreeSpin();
            TimeSpan oneSecond = TimeSpan.FromSeconds(1);
            while (remainingTime.TotalSeconds > 0)
            {
                // Hours are total hours, so 1 day 2 h 3 min 4 s shows as 26:03:04.
                _timerText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remainingTime.TotalHours, remainingTime.Minutes, remainingTime.Seconds);
                yield return new WaitForSecondsRealtime(1f);
                remainingTime = remainingTime.Subtract(oneSecond);
            }
            // Half a second after zero, the wheel is rebuilt and Refresh reads the container
            // again.
            yield return new WaitForSecondsRealtime(0.5f);
            _fortuneWheelContainer.wheel.Clear();
            _fortuneWheelObject.FillRewards(_fortuneWheelContainer.wheel.GetAvailableRewards());
            Refresh();
        }

        /// <summary>
        /// Calls to this method compile only in the editor or in development builds. It performs
        /// the same reset as the end of the countdown.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public void DebugWheel()
        {
            _fortuneWheelContainer.wheel.Clear();
            _fortuneWheelObject.FillRewards(_fortuneWheelContainer.wheel.GetAvailableRewards());
            Refresh();
        }
    }
}

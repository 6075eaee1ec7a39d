/*
 * Shows on a button either a "Ready" state or a countdown to the next daily gift, refreshed once a
 * second while the button is focused. OnFocus, also called when the Start screen finishes
 * entering, sets a focus flag and starts a coroutine that calls UpdateText every second until
 * OnHide clears the flag. If the object is inactive when focus arrives, OnEnable starts the loop
 * later. UpdateText asks DailyGiftManager whether a gift is due and sets the text, colors and
 * pastille to match.
 */
using System.Collections;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

namespace TrickShot
{
    public class TSDailyGiftButton : DailyGiftButton<TSDailyGiftPopup>
    {
        [SerializeField] TextMeshProUGUI _text;
        [SerializeField] Image _icon;
        [SerializeField] Color _readyColor;
        [SerializeField] Color _notReadyColor;
        [SerializeField] GameObject _pastille;

        /// <summary>
        /// Shared by OnFocus, OnEnable, OnHide and the loop condition in UpdateCoroutine, so
        /// clearing it is what ends every running refresh loop.
        /// </summary>
        bool _isFocused;

        public void UpdateText()
        {
            bool shouldReceive = DailyGiftManager.instance.ShouldReceiveDailyGift();
            if (shouldReceive)
            {
                _text.text = "Ready";
                _text.color = _readyColor;
                _icon.color = _readyColor;

                // The pastille is shown only in the ready state and hidden in the countdown
                // branch.
                _pastille.SetActive(true);

            }
            else
            {
                TimeSpan timeSpan = DailyGiftManager.instance.GetTimeSpanUntilNextReward();

                // Only the Hours, Minutes and Seconds parts are used, each padded to two digits,
                // so 1 day 2 h 3 min 4 s shows "02:03:04" because Days is dropped.
                _text.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                _text.color = _notReadyColor;
                _icon.color = _notReadyColor;

                _pastille.SetActive(false);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Only the Start mode starts the refresh; OnDestroy unsubscribes.
            ModeView.OnModeEnterTransitionComplete += OnModeEnterTransitionComplete;
        }

        void OnModeEnterTransitionComplete(int mode)
        {
            if(mode == (int)UIManager.Screen.Start)
                OnFocus();
        }

        void OnDestroy()
        {
            ModeView.OnModeEnterTransitionComplete -= OnModeEnterTransitionComplete;
        }

        public void OnFocus()
        {
            _isFocused = true;
            // Each focus starts another coroutine; a second call while one is still running
            // refreshes the text twice per second.
            // While its page is still closed, the button starts it in OnEnable, when the page opens.
            if (isActiveAndEnabled)
                StartCoroutine(UpdateCoroutine());
        }

        private void OnEnable()
        {
            // Deactivating the GameObject stops its coroutines, so the loop has to be started
            // again here if focus is still on.
            if (_isFocused)
                StartCoroutine(UpdateCoroutine());
        }

        public void OnHide()
        {
            _isFocused = false;
        }

        IEnumerator UpdateCoroutine()
        {
            // The flag is checked after each one-second wait, so after OnHide the loop exits at
            // its next wake without another refresh.
            while(_isFocused)
            {
                UpdateText();
                // WaitForSeconds runs on scaled time, so the countdown pauses while Time.timeScale
                // is zero.
                yield return new WaitForSeconds(1);
            }
        }
    }
}

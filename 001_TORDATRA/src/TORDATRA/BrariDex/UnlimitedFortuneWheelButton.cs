/*
 * Opens the unlimited fortune wheel and shows its free-spin badge. A click raises the static
 * onFortuneWheelButtonPressed event with this button's container, which listeners such as the
 * wheel popup use to pick the wheel to show. The badge is set from the container each time the
 * button is enabled. If no free spin is ready, the badge is rechecked once after the remaining
 * wait.
 */
using UnityEngine;


using System;

namespace TORDATRA.BrariDex
{
    public class UnlimitedFortuneWheelButton : ButtonController
    {
        [SerializeField] protected UnlimitedFortuneWheelContainer _fortuneWheelContainer = default;
        [SerializeField] protected GameObject _badge = default;

        [SerializeField] protected bool _notify = true;

        public static event Action<UnlimitedFortuneWheelContainer> onFortuneWheelButtonPressed;

        protected override void Awake()
        {
            base.Awake();
            _button.onClick.AddListener(() =>
            {
                onFortuneWheelButtonPressed?.Invoke(_fortuneWheelContainer);
            });
        }

        protected virtual void Start()
        {
            if (_notify)
            {
                // Registers a job builder so a notification can be scheduled for when the next
                // free spin is ready.
                NotificationManager.instance.RegisterScheduler(ScheduleNotification);
            }
        }

        protected virtual void OnEnable()
        {
            if (_badge != null)
            {
                bool isFreeSpinAvailable = _fortuneWheelContainer.IsFreeSpinAvailable();
                _badge.SetActive(isFreeSpinAvailable);

                if (!isFreeSpinAvailable)
                {
                    TimeSpan time = _fortuneWheelContainer.GetRemainingTimeUntilNextFreeSpin();
                    // Whole seconds are passed, and DelayedRefresh adds one more: with 90.7 s left
                    // it waits 91 s, just past the ready time. Disabling the object stops this
                    // coroutine, and OnEnable starts a new check.
                    StartCoroutine(DelayedRefresh((int)time.TotalSeconds));
                }
            }
        }

        protected virtual System.Collections.IEnumerator DelayedRefresh(float delay)
        {
            yield return new WaitForSecondsRealtime(delay + 1f);
            _badge.SetActive(_fortuneWheelContainer.IsFreeSpinAvailable());
        }

        /// <summary>
        /// The delay is the remaining time at the moment the job is built, with localized title and
        /// message.
        /// </summary>
        private NotificationJob ScheduleNotification()
        {
            TimeSpan time = _fortuneWheelContainer.GetRemainingTimeUntilNextFreeSpin();

            return new NotificationJob()
            {
                delay = time,
                title = LocalizationManager.instance.GetLocalizedString(LocalizationKey.NOTIF_WHEEL_READY_TITLE),
                message = LocalizationManager.instance.GetLocalizedString(LocalizationKey.NOTIF_WHEEL_READY_MESSAGE),
            };
        }
    }
}

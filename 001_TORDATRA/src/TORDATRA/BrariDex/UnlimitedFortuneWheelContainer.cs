/*
 * Gates a fortune wheel behind a free-spin timer or a rewarded-ad ticket. Refresh sets a cached
 * availability flag and raises onRefreshed; the flag is true when a ticket is held, when no
 * next-spin time is stored, or when the stored UTC time has passed. Spin only proceeds on that
 * cached value. It then consumes the ticket, schedules the next free spin, raises onSpin, and
 * delegates to the wheel.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "UnlimitedFortuneWheelContainer", menuName = "Fortune Wheel/Unlimited Fortune Wheel Container", order = 1)]
    public class UnlimitedFortuneWheelContainer : ScriptableObject
    {
        [SerializeField]
        private FortuneWheel _fortuneWheel = null;
        [SerializeField, Tooltip("Interval in minutes before a free spin is available (smaller than 0 is none).")]
        private int _freeSpinInterval = -1;

        public event Action<bool> onRefreshed;
        public event Action onSpin;

        private TimestampPref _nextFreeSpin = new TimestampPref("nextFreeSpin");
        protected TogglePref _rewardedAdTicket = new TogglePref("fortuneWheelContainerRewardedAd", false);

        private bool _isFreeSpinAvailable = false;

        public FortuneWheel wheel
        {
            get
            {
                return _fortuneWheel;
            }
        }

        /// <summary>
        /// This is what refreshes the cached flag before Spin; Spin itself does not recompute it.
        /// </summary>
        public bool IsFreeSpinAvailable()
        {
            Refresh();

            return _isFreeSpinAvailable;
        }

        public void Refresh()
        {
            // A held ticket wins over the timer, so after a watched ad the spin is free even while
            // the timer is still running.
            if(_rewardedAdTicket.value)
            {
                _isFreeSpinAvailable = true;

                //Invoke callback
                if (onRefreshed != null)
                {
                    onRefreshed(_isFreeSpinAvailable);
                }

                return;
            }

            DateTime availableSpinDate;
            if (_nextFreeSpin.GetTime(out availableSpinDate))
            {
                var now = DateTime.UtcNow;
                _isFreeSpinAvailable = now >= availableSpinDate;
            }
            else
            {
                _isFreeSpinAvailable = true;
            }

            //Invoke callback
            if (onRefreshed != null)
            {
                onRefreshed(_isFreeSpinAvailable);
            }
        }

        public virtual bool WatchRewardedVideo(Action<bool> onComplete)
        {
            // Refresh runs whether or not the ad paid out, and onComplete receives the ad's result
            // afterwards, so listeners see the new state first.
            return SingletonMB<AdsManager>.instance.ShowRewardedVideo((bool result) => 
            {
                if (result)
                {
                    _rewardedAdTicket.Set(true);
                }

                Refresh();

                if (onComplete != null)
                {
                    onComplete(result);
                }
            });
        }

        public FortuneWheelReward Spin()
        {
            if (!_isFreeSpinAvailable)
            {
                Debug.LogError("Cannot spin. Please check 'IsSpinAvailable' before calling this function.");

                return null;
            }

            if (_rewardedAdTicket.value)
            {
                _rewardedAdTicket.Set(false);
            }
            // With an interval of 60, the next free spin is set 60 minutes from now; an interval
            // of zero or less sets no new time.
            if (_freeSpinInterval > 0)
            {
                _nextFreeSpin.SetTime(DateTime.UtcNow.AddMinutes(_freeSpinInterval), false);
            }

            //Invoke callback
            if(onSpin != null)
            {
                onSpin();
            }

            return _fortuneWheel.Spin();
        }

        public TimeSpan GetRemainingTimeUntilNextFreeSpin()
        {
            DateTime availableSpinDate;
            if (_nextFreeSpin.GetTime(out availableSpinDate))
            {
                // Negative once the stored time has passed; zero when no time is stored.
                return availableSpinDate - DateTime.UtcNow;
            }
            else
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Calls compile only in the editor or in development builds; the time moves back by the
        /// interval, so with 60 it lands an hour ago and the next Refresh reports a free spin.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public void DebugSetWheelAvailable()
        {
            _nextFreeSpin.SetTime(DateTime.UtcNow.AddMinutes(-_freeSpinInterval), false);
        }
    }
}

/*
 * Tracks a daily gift streak in PlayerPrefs. Each claim hands out the reward asset for the current
 * step, advances the step with wrap-around and stores the claim's day ID. Day IDs count whole days
 * since a fixed origin, so a gift is claimable again once the day ID moves past the stored one.
 * Missing more than one day resets the streak to step 0. Start must run before GiveReward, because
 * it loads the saved step and builds the per-step counter keys; it also registers a notification
 * scheduler and may queue the gift popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public class DailyGiftManager : SingletonMB<DailyGiftManager>
    {
        /// <summary>
        /// Reference instant for day IDs. DateTime subtraction ignores Kind, so this 09:00 is
        /// compared with the local clock, and day IDs roll over at 09:00 local time.
        /// </summary>
        private readonly DateTime _originDateTime = new DateTime(2000, 1, 1, 9, 0, 0, DateTimeKind.Utc);

        #region PLAYERPREFS KEYS
        private const string FIRST_SESSION_KEY = "dailyGift_isFirstSession";
        private const string LAST_SESSION_KEY = "dailyGift_lastSessionDate";
        private const string REWARD_STEP_KEY = "dailyGift_dailyRewardStep";
        #endregion

        #region FIELDS
        private int _currentStep;
        public DailyGiftReward[] dailyGiftRewards => _dailyGiftRewards;

        [Header("Daily Gift Rewards")]
        [SerializeField] private DailyGiftReward[] _dailyGiftRewards;

        [Header("Popup")]
        [SerializeField] private bool _shouldOpenPopupOnStart;

        [Header("Notifications")]

        [SerializeField]
        private bool _notify = true;
        [SerializeField]
        private bool _doNotOpenPopupOnFirstSession = true;
        #endregion

        #region EVENTS

        /// <summary>
        /// Raised after each claim with the zero-based step index and the total number of times
        /// that step has been claimed.
        /// </summary>
        public static Action<int, int> onDailyRewardRetreived;

        private List<string> _keysSaveDailyRewards;

        /// <summary>
        /// Bumps the persistent claim counter for one step and raises onDailyRewardRetreived. Keys
        /// are one-based, so step 0 uses DAILY_REWARD_RETREIVED_DAY_1.
        /// </summary>
        private void SendEventRetreived(int dayIndex)
        {
           
            if(dayIndex >= 0 && dayIndex < _keysSaveDailyRewards.Count)
            {
                string dayKey = _keysSaveDailyRewards[dayIndex];

                //SAVE
                int saveValue = PlayerPrefs.GetInt(dayKey, 0);
                saveValue++;
                PlayerPrefs.SetInt(dayKey, saveValue);

                onDailyRewardRetreived?.Invoke(dayIndex, saveValue);

            }
            else
            {
                Debug.LogError(dayIndex + " vs " +  _keysSaveDailyRewards.Count);
            }
            
        }
        #endregion

        #region MONOBEHAVIOUR METHODS
        private void Start()
        {
            // Runs first so the first-session marker is written on the very first launch; later
            // launches find the key and get false.
            bool isFirstSession = CheckFirstSessionKey();
            LoadCurrentDailyGiftProgression();

            if (_notify)
            {
                SingletonMB<NotificationManager>.instance.RegisterScheduler(ScheduleNotification);
            }

            // One key per reward asset, so 7 rewards give keys ending in _DAY_1 through _DAY_7.
            _keysSaveDailyRewards = new List<string>();
            for (int i = 0; i < dailyGiftRewards.Length; i++)
            {
                _keysSaveDailyRewards.Add("DAILY_REWARD_RETREIVED_DAY_" + (i+1));
            }

            if (_shouldOpenPopupOnStart)
            {
                if (ShouldReceiveDailyGift())
                {
                    // With suppression on, a first launch gets no popup; with it off, every launch
                    // with a claimable gift gets one.
                    if (_doNotOpenPopupOnFirstSession && !isFirstSession)
                    {
                        StartCoroutine(ShowDailyGiftWhenAvailable());
                    }
                    else if (!_doNotOpenPopupOnFirstSession)
                    {
                        StartCoroutine(ShowDailyGiftWhenAvailable());
                    }
                }
            }
        }

        IEnumerator ShowDailyGiftWhenAvailable()
        {
            // Waits until a DailyGiftPopup can be found and no other popup is showing, so it never
            // opens over another popup.
            yield return new WaitUntil(() => PopupView.GetPopup<DailyGiftPopup>() != null && PopupView.currentPopup == null);
            PopupView.ShowPopup<DailyGiftPopup>();
        }
        #endregion

        #region DAILY GIFT LOGIC
        public int GetCurrentRewardStep()
        {
            // Resets the streak first if more than one day has passed, so callers never get a
            // stale step.
            CheckDailyGift();
            return _currentStep;
        }

        public bool ShouldReceiveDailyGift()
        {
            // True when no claim is stored yet or the day ID has advanced since the last claim.
            if (GetDaysSinceLastSession() >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsFirstSession()
        {
            // Reads the marker that Start writes through CheckFirstSessionKey, so this is true
            // only before that Start has run on a fresh install.
            if (PlayerPrefs.GetInt(FIRST_SESSION_KEY, 0) == 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void GiveReward(int multiplier = 1)
        {
            if (!ShouldReceiveDailyGift())
            {
                Debug.LogError("The player shouldn't get any reward right now.");
                return;
            }

            // The current step is used before it is advanced. Storing today's day ID afterwards
            // keeps ShouldReceiveDailyGift false until the next rollover.
            _dailyGiftRewards[_currentStep].GiveReward(_currentStep, multiplier);

            SendEventRetreived(_currentStep);

            IncrementRewardStep();

            PlayerPrefs.SetInt(LAST_SESSION_KEY, GetDayID());
        }
        #endregion DAILY GIFT LOGIC

        #region UTILITIES
        /// <summary>
        /// Zero while a gift is claimable; otherwise the time to the next rollover. Example: with
        /// the rollover at 09:00 and the clock at 15:00, this returns 18 hours.
        /// </summary>
        public TimeSpan GetTimeSpanUntilNextReward()
        {
            if (!ShouldReceiveDailyGift())
            {
                DateTime dateTimeNow = DateTime.Now;
                int days = Mathf.Abs((int)((_originDateTime - dateTimeNow).TotalDays));
                // Origin plus one day more than the current day ID gives the start of the next day
                // ID.
                DateTime nextTime = _originDateTime.AddDays(days + 1);
                return nextTime.Subtract(dateTimeNow);
            }

            return TimeSpan.Zero;
        }
        #endregion

        #region PRIVATE METHODS
        private void CheckDailyGift()
        {
            // A gap of exactly one day means the last claim was yesterday, so the streak
            // continues; two or more days break it.
            if (GetDaysSinceLastSession() > 1)
            {
                ResetRewards();
            }
        }

        /// <summary>
        /// Used when you call GiveReward, takes the next step
        /// </summary>
        private void IncrementRewardStep()
        {
            if (!PlayerPrefs.HasKey(REWARD_STEP_KEY))
            {
                PlayerPrefs.SetInt(REWARD_STEP_KEY, 0);
            }

            // Advances from the stored step rather than from _currentStep. With 7 rewards, step 6
            // wraps to 0 so the cycle repeats.
            _currentStep = PlayerPrefs.GetInt(REWARD_STEP_KEY);
            _currentStep++;
            if (_currentStep >= _dailyGiftRewards.Length)
            {
                _currentStep = 0;
            }

            PlayerPrefs.SetInt(REWARD_STEP_KEY, _currentStep);
        }

        /// <summary>
        /// Used when the game player doesn't launch the game the next day
        /// </summary>
        private void ResetRewards()
        {
            PlayerPrefs.SetInt(REWARD_STEP_KEY, 0);
            _currentStep = 0;
        }

        private void LoadCurrentDailyGiftProgression()
        {
            // A missing step key means there is no progress yet; a gap of more than one day since
            // the last claim breaks the streak.
            if (!PlayerPrefs.HasKey(REWARD_STEP_KEY) || GetDaysSinceLastSession() > 1)
            {
                ResetRewards();
                _currentStep = 0;
            }
            else
            {
                _currentStep = PlayerPrefs.GetInt(REWARD_STEP_KEY, 0);
            }
        }

        private bool CheckFirstSessionKey()
        {
            if (!PlayerPrefs.HasKey(FIRST_SESSION_KEY))
            {
                PlayerPrefs.SetInt(FIRST_SESSION_KEY, 1);
                return true;
            }
            return false;
        }

        private int GetDaysSinceLastSession()
        {
            int dayID = GetDayID();
            // With no claim stored, the default is yesterday's ID. That gives 1, so a new player
            // is eligible without a reset. Example: today 9000 and last claim 8998 gives 2, which
            // resets the streak.
            int lastSessionID = PlayerPrefs.GetInt(LAST_SESSION_KEY, dayID - 1);
            return dayID - lastSessionID;
        }

        private int GetDayID()
        {
            DateTime dateTimeNow = DateTime.Now;
            // Now is later than the origin, so the difference is negative; the cast truncates
            // toward zero and Abs gives the whole days elapsed.
            return Mathf.Abs((int)((_originDateTime - dateTimeNow).TotalDays));
        }

        private NotificationJob ScheduleNotification()
        {
            // NotificationManager.Schedule skips the zero delay returned when the gift is already
            // claimable.
            TimeSpan delay = GetTimeSpanUntilNextReward();
            return new NotificationJob
            {
                delay = delay,
                title = SingletonMB<LocalizationManager>.instance.GetLocalizedString(LocalizationKey.DAILY_GIFT_AVAILABLE_1),
                message = SingletonMB<LocalizationManager>.instance.GetLocalizedString(LocalizationKey.DAILY_GIFT_AVAILABLE_2)
            };
        }

        #endregion
    }
}

/*
 * Picks which ad each game over should lead to, and runs the timed save-me offer that trades a
 * rewarded video for continuing. UpdateGameOverCount advances session counters and returns one
 * GameOverAd, also kept in lastAd. Any rewarded video that pays out resets the video counter and
 * the interstitial countdown through AdsManager's event. For save-me, ShouldSaveMe decides whether
 * to offer it, StartSaveMeTimer starts a real-time countdown, UseSaveMe asks it to play the video,
 * and ForceStopSaveMe ends it as a game over. Two static methods keep a lifetime game-over count
 * in PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;
using TORDATRA.BrariDex;
using Telbetor;
using TelbetorMiniGameKit;

namespace TORDATRA.BrariDex
{
    public class GameOverManager : SingletonMB<GameOverManager>
    {
        public delegate bool SaveMeGameplayConditionsChecked();

        [Header("Ads")]
        [SerializeField] 
        private byte _rewardedVideoFrequency = 3;
        [SerializeField]
        private byte _crossPromoFrequency = 5;
        [SerializeField] [Tooltip("If true, the Telbetor CrossPromo square and the rewarded video will be fetched at the first game over.")]
        private bool _autoFetch = true;
        
        [SerializeField] private bool _simulateCrossPromo;

        [SerializeField] private float _saveMeDuration = 2.5f;        
        
        public static event Action onSaveMePrompted;
        public static event Action onSaveMeUsed;

        private float _interstitialTimer;
        private byte _videoCount;
        private byte _crossPromoCount;
        private uint _totalDeathCount;
        private bool _fetched;
        private bool _isIOS;

        private bool _hasRequestedVideo = false;
        private bool _skip = false;

        private bool _isDisplayingSaveMe = false;

        private static string _keyPlayerPrefGameOverNumber = "NUMBER_GAME_OVER";
        
        public bool isDisplayingSaveMe
        {
            get
            {
                return _isDisplayingSaveMe;
            }
        }

        public GameOverAd lastAd { get; private set; }

        public float saveMeDuration
        {
            get
            {
                return _saveMeDuration;
            }
        }

        public float remainingSaveMeTime { get; private set; }

        protected override void OnAwake()
        {
            // Any rewarded video that pays out, not only a save-me video, restarts the game-over
            // video count.
            SingletonMB<AdsManager>.instance.onRewardedVideoShown += OnRewardedVideoShown;

            _isDisplayingSaveMe = false;

            lastAd = GameOverAd.None;

            _isIOS = Application.platform == RuntimePlatform.IPhonePlayer;
        }

        private void OnRewardedVideoShown()
        {
            _videoCount = 0;

            SingletonMB<AdsManager>.instance.ResetTimerInterstitial();
        }

        /// <summary>
        /// Increment and check for ads to show.
        /// </summary>
        public GameOverAd UpdateGameOverCount(bool autoShowInterstitial = false)
        {
            ViralityManager.instance.InscreaseData(ViralityManager.DatasPlayerPrefs.GameOver);
            lastAd = GameOverAd.None;

            if (!_fetched && _autoFetch)
            {
                _fetched = true;
            }

            // Example with frequencies 3 and 5: game overs 1, 2 and 4 give Interstitial, and 3 and
            // 6 give RewardedVideo. Game over 5 gives CrossPromo on iOS but Interstitial
            // elsewhere, since the cross-promo counter still resets off iOS.
            ++_crossPromoCount;
            ++_videoCount;

            if (_crossPromoCount >= _crossPromoFrequency)
            {
                _crossPromoCount = 0;

                if (_isIOS)
                {
                    lastAd = GameOverAd.CrossPromo;
                }
            }

            // Cross-promo takes precedence. On a tie the video counter is not reset, so with both
            // frequencies at 5 on iOS, the 5th game over gives CrossPromo and the 6th gives
            // RewardedVideo.
            if (_videoCount >= _rewardedVideoFrequency && lastAd == GameOverAd.None)
            {
                _videoCount = 0;
                lastAd = GameOverAd.RewardedVideo;
            }

            if (lastAd == GameOverAd.None)
            {
                lastAd = GameOverAd.Interstitial;
            }

            ++_totalDeathCount;

            // Clearing _skip lets ShouldSaveMe offer save-me again after the previous countdown
            // timed out or was stopped.
            _skip = false;

            return lastAd;
        }

        /// <summary>
        /// Resets the session counters and restarts the interstitial countdown; lastAd and the
        /// saved lifetime count are kept.
        /// </summary>
        public void Clear()
        {
            SingletonMB<AdsManager>.instance.ResetTimerInterstitial();

            _videoCount = 0;
            _crossPromoCount = 0;

            _totalDeathCount = 0;
        }

        public bool ShouldSaveMe(SaveMeGameplayConditionsChecked conditions)
        {

            // Availability is read before the conditions delegate runs, and the delegate is
            // invoked on every call.
            bool available = SingletonMB<AdsManager>.instance.IsRewardedVideoAvailable();
            return conditions() && available && !_skip;
        }

        public void StartSaveMeTimer(Action onSavedCallback, Action gameOverCallback)
        {
            _skip = false;

            // Callers read remainingSaveMeTime to draw the countdown; it starts at the full
            // duration and falls to 0.
            remainingSaveMeTime = _saveMeDuration;

            _isDisplayingSaveMe = true;

            if(onSaveMePrompted != null)
            {
                onSaveMePrompted();
            }

            StartCoroutine(SaveMeCoroutine(onSavedCallback, gameOverCallback));
        }

        public void UseSaveMe()
        {
            // Only sets a flag, which the running SaveMeCoroutine picks up on its next frame. A
            // flag set with no countdown running stays set until the next countdown starts.
            _hasRequestedVideo = true;
        }

        public void ForceStopSaveMe()
        {
            _skip = true;
        }

        private IEnumerator SaveMeCoroutine(Action onSavedCallback, Action gameOverCallback)
        {
           
            float t = 0;
            // Uses unscaled time, so the countdown keeps running while Time.timeScale is 0.
            // Example: 2.5 s at 60 fps is about 150 frames, with remainingSaveMeTime clamped to 0
            // on the last one.
            while (t <= _saveMeDuration && _skip == false)
            {
                if(_hasRequestedVideo)
                {
                    _hasRequestedVideo = false;
                    // If the video cannot start, ShowRewardedVideo returns false and neither
                    // callback fires, so the countdown goes on.
                    bool started = SingletonMB<AdsManager>.instance.ShowRewardedVideo(delegate (bool result) 
                        {
                            // A true result with no onSavedCallback still counts as a game over.
                            if (result && onSavedCallback != null)
                            {
                                onSavedCallback.Invoke();
                                if(onSaveMeUsed != null)
                                {
                                    onSaveMeUsed();
                                }
                            }
                            else if (gameOverCallback != null)
                            {
                                gameOverCallback.Invoke();
                            }

                            _isDisplayingSaveMe = false;
                        }
                    );

                    // A started video ends the coroutine so the timeout path below does not also
                    // call gameOverCallback.
                    if (started)
                    {
                        yield break;
                    }
                }
                
                yield return null;

                t += Time.unscaledDeltaTime;
                remainingSaveMeTime = Math.Max(0, _saveMeDuration - t);
            }

            // Setting _skip after a timeout or stop makes ShouldSaveMe return false until
            // UpdateGameOverCount or StartSaveMeTimer clears it.
            _skip = true;
            if (gameOverCallback != null)
            {
                gameOverCallback.Invoke();
            }

            _isDisplayingSaveMe = false;
        }
        public static int GetNumberOfGameOvers()
        {
            if (PlayerPrefs.HasKey(_keyPlayerPrefGameOverNumber))
                return PlayerPrefs.GetInt(_keyPlayerPrefGameOverNumber);
            return 0;
        }

        /// <summary>
        /// Stores the given count plus one, so callers pass the current value; e.g.
        /// GetNumberOfGameOvers returning 4 saves 5. PlayerPrefs.Save is not called here.
        /// </summary>
        public static void AddGameOver(int numberOfGameOvers)
        {
            PlayerPrefs.SetInt(_keyPlayerPrefGameOverNumber, numberOfGameOvers + 1);
        }
    }
}

/*
 * Wraps the ironSource SDK for rewarded videos, interstitials and a bottom banner, and holds the
 * switches that turn ads off. The SDK is initialized only when TelbetorSdkManager raises its
 * consent event. The SDK callbacks subscribed in OnAwake update the state fields here.
 * Interstitials wait on a countdown that callers or Update advance and that restarts after each
 * interstitial or rewarded video. An interstitial pauses the game through Time.timeScale and
 * SoundManager volume until it closes. A rewarded video mutes sound and then settles through the
 * opened, rewarded and closed events, with a short real-time wait after close that decides failure
 * when no reward has come.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IronSourceJSON;
using Telbetor;
using UnityEngine;
using TORDATRA.BrariDex;

namespace TORDATRA.BrariDex
{
    public sealed class AdsManager : SingletonMB<AdsManager>
    {
        [Header("Currency rewarded videos")]
        [SerializeField] private int _rewardedVideoCurrency = 20;
        /// <summary>
        /// Used instead of the fixed amount when _useRelativeRewardedVideoCurrency is set, as a
        /// fraction of the Default skin pool price.
        /// </summary>
        [SerializeField] private float _relativeRewardedVideoCurrency = 0.5f;
        [SerializeField] private bool _useRelativeRewardedVideoCurrency = false;
        [SerializeField] private bool _affectsDisplayedCurrency = true;
        
        [Header("Simulate rewarded")]
        [SerializeField] private bool _showBannerAtLaunch = true;

        [Header("Rewarded Video Popup")]
        [SerializeField] private bool _showRewardedVideoPopup = false;
        [SerializeField] private LocalizationKey _rewardTextId;
        [SerializeField] private LocalizationKey _errorTextId;
        [SerializeField] private LocalizationKey _closeTextId;

        [Header("Interstitials parameters")]
        [SerializeField]
        private float _interstitialIntervalSeconds = 30;
        [Header("App keys IOS & Android")]
        [SerializeField] private string _iOSAppKey = null;
        [SerializeField] private string _androidAppKey = null;


        private Action<bool> _rewardedVideoCallback;
        private Action _closedVideoCallback;

        private bool _isStarted = false;
        private bool _isAdsDisabledTemp = false;
        private bool _isBannerLoaded = false;
        private bool _isRewardedVideoRunning = false;
        private bool _isRewardedVideoOpen = false;
        private float _prevTimeScale = 1f;
        /// <summary>
        /// Seconds left before an interstitial may show. -1 means the countdown was never started,
        /// and CanDisplayIntertitial treats any value at or below 0, including -1, as ready.
        /// </summary>
        private float _timeLeftBeforeNextInterstitial = -1;
        /// <summary>
        /// True between the interstitial show-succeeded and closed events; UpdateInterstitialTimer
        /// holds the countdown while it is set.
        /// </summary>
        private bool isCurrentlyShowingAnInterstitial = false;
        [SerializeField]
        private bool _autoUpdateInterstitialTimer;

        /// <summary>
        /// Permanent no-ads flag: only the key's presence is checked, and its stored value is never
        /// read.
        /// </summary>
        private const string DISABLE_ADS_KEY = "purchased_noads";
        private static bool _disableAdsDebug = false;
        
        public event Action onAdsDisabled;
        public event Action onRewardedVideoShown;

        public static bool disableAdsDebug
        {
            get
            {
                return _disableAdsDebug;
            }
            set
            {
                _disableAdsDebug = value;
                // Writes a separate "disableAds" pref, which IsAdsDisabled also reads.
                PlayerPrefs.SetInt("disableAds", _disableAdsDebug ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public float interstitialIntervalSeconds
        {
            get
            {
                return _interstitialIntervalSeconds;
            }
        }

        /// <summary>
        /// Reflects only the permanent key, not the session or debug switches that IsAdsDisabled
        /// also checks.
        /// </summary>
        public bool hasBoughtNoAds
        {
            get
            {
                return PlayerPrefs.HasKey(DISABLE_ADS_KEY);
            }
        }

        public int rewardedVideoCurrency
        {
            get
            {
                if(_useRelativeRewardedVideoCurrency)
                {
                    // Example: 0.5 times a pool price of 300 gives 150. Mathf.RoundToInt rounds
                    // halves to the even number, so 0.5 times 5 gives 2.
                    return Mathf.RoundToInt(_relativeRewardedVideoCurrency * SingletonMB<SkinManager>.instance.GetSkinPoolPrice("Default"));
                }
                else
                {
                    return _rewardedVideoCurrency;
                }
            }
        }

        protected override void OnAwake()
        {
            // Consent is the trigger for ironSource init, so this subscription has to exist before
            // TelbetorSdkManager raises onGdprConsent.
            TelbetorSdkManager.onGdprConsent += OnGdprConsent;

            // Each SDK callback is wired once here and drives the rewarded-video, interstitial or
            // banner state below.
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;

            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

            IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;            
            IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        }



        private void OnApplicationPause(bool isPaused)
        {
            // Forwards Unity's pause and resume to the SDK.
            IronSource.Agent.onApplicationPause(isPaused);
        }

        /// <summary>
        /// Runs on every consent event. Consent is passed to the SDK each time, but init and the
        /// first interstitial load happen only on the first call, guarded by _isStarted.
        /// </summary>
        private void OnGdprConsent(bool optin)
        {
            IronSource.Agent.setConsent(optin);

            if (!_isStarted)
            {
                _isStarted = true;
                IronSource.Agent.init(_androidAppKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);
                IronSource.Agent.shouldTrackNetworkState(true);
                if (!IsAdsDisabled())
                {
                    IronSource.Agent.loadInterstitial();
                }
            }

            // The banner is requested on every consent event, not only the first; ShowBanner
            // itself returns early when ads are off.
            if (_showBannerAtLaunch)
            {
                ShowBanner();
            }
        }

        [System.Obsolete]
        public bool BuyNoAds(Action<bool> purchaseCallback, bool showPopup = true)
        {
            return false;
        }

        /// <summary>
        /// Turns ads off at once for this session, removing the banner and telling onAdsDisabled
        /// listeners. With isPermanent the no-ads key is also saved, so IsAdsDisabled stays true
        /// after a restart.
        /// </summary>
        public void DisableAds(bool isPermanent=false)
        {
            _isAdsDisabledTemp = true;

            DestroyBanner();

            if(isPermanent)
            {
                PlayerPrefs.SetInt(DISABLE_ADS_KEY, 1);
                PlayerPrefs.Save();
            }

            if (onAdsDisabled != null)
            {
                onAdsDisabled();
            }
        }

        /// <summary>
        /// Clears only the session flag and, with isPermanent, the no-ads key; the debug
        /// "disableAds" pref is left as it is. The banner is not brought back here; a later
        /// ShowBanner does that.
        /// </summary>
        public void EnableAds(bool isPermanent = false)
        {
            _isAdsDisabledTemp = false;

            if (isPermanent)
            {
                PlayerPrefs.DeleteKey(DISABLE_ADS_KEY);
                PlayerPrefs.Save();
            }
        }

        public bool IsAdsDisabled()
        {
            // Ads count as off when any one switch is on: the saved no-ads key, the session flag,
            // or the debug pref.
            if (PlayerPrefs.HasKey(DISABLE_ADS_KEY) || _isAdsDisabledTemp || PlayerPrefs.GetInt("disableAds", 0) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        public float interstitialTimer
        {
            get { return _timeLeftBeforeNextInterstitial; }
        }

        /// <summary>
        /// With onPlay, the countdown starts only if it has never run (-1 or less), so repeated
        /// play starts do not push the next interstitial back. Without onPlay, the full interval is
        /// restored. Example: with interval 30 and 12 seconds left, onPlay keeps 12 and a plain
        /// call sets 30.
        /// </summary>
        public void ResetTimerInterstitial(bool onPlay = false)
        {
            if (onPlay)
            {
                if (_timeLeftBeforeNextInterstitial <= -1)
                {
                    _timeLeftBeforeNextInterstitial = _interstitialIntervalSeconds;
                }
            }
            else
            {
                _timeLeftBeforeNextInterstitial = _interstitialIntervalSeconds;
            }
        }

        public void UpdateInterstitialTimer()
        {
            // Stops once the value is at or below 0 and holds while an interstitial is on screen.
            // The value can end slightly below 0 by the last frame's delta, e.g. 0.01 minus 0.016
            // gives -0.006.
            if (!isCurrentlyShowingAnInterstitial && _timeLeftBeforeNextInterstitial > 0)
            {
                _timeLeftBeforeNextInterstitial -= Time.deltaTime;                
            }
        }

        private void Update()
        {
            // With _autoUpdateInterstitialTimer off, callers must call UpdateInterstitialTimer
            // themselves or the countdown never moves.
            if(_autoUpdateInterstitialTimer)
            {
                UpdateInterstitialTimer();
            }
          
        }

        public bool CanDisplayIntertitial()
        {
            return _timeLeftBeforeNextInterstitial <= 0;
        }

        /// <summary>
        /// Checks run in order. Disabled ads return at once. An unready interstitial is requested
        /// and the call returns, even if the timer has run out. Only a ready ad with an expired
        /// timer is shown. The timer is restarted later by InterstitialAdClosedEvent, not here.
        /// </summary>
        public void ShowInterstitialIfPossible()
        {
            Debug.Log("ShowInterstitialIfPossible1");
            if(IsAdsDisabled())
            {
                return;
            }

            Debug.Log("ShowInterstitialIfPossible2");
            if (!IronSource.Agent.isInterstitialReady())
            {
                Debug.Log("ShowInterstitialIfPossible3");
                IronSource.Agent.loadInterstitial();
                return;
            }

            Debug.Log("ShowInterstitialIfPossible4");
            if (!CanDisplayIntertitial())
            {
                return;
            }

            Debug.Log("ShowInterstitialIfPossible5");
            IronSource.Agent.showInterstitial();
            Debug.Log("ShowInterstitialIfPossible6");
        }

        private void InterstitialAdShowSucceededEvent()
        {
            SingletonMB<SoundManager>.instance.SetGlobalVolume(0);

            // Keeps the last non-zero scale, so a scale of 0.5 is saved and brought back on close.
            // If the game is already at 0, the older saved value, 1 by default, is restored.
            if (Time.timeScale != 0)
            {
                _prevTimeScale = Time.timeScale;
            }
            
            Time.timeScale = 0;

            isCurrentlyShowingAnInterstitial = true;
        }


        private void InterstitialAdClosedEvent()
        {
            SingletonMB<SoundManager>.instance.SetGlobalVolume(1);
            Time.timeScale = _prevTimeScale;
            isCurrentlyShowingAnInterstitial = false;
            // Restarting the countdown and loading the next interstitial here keeps one ad ready
            // for the next ShowInterstitialIfPossible.
            ResetTimerInterstitial();
            
            IronSource.Agent.loadInterstitial();
        }



        private void InterstitialAdLoadFailedEvent(IronSourceError error)
        {
            // Requests another interstitial straight away on every load failure.
            IronSource.Agent.loadInterstitial();
        }

        public bool IsRewardedVideoAvailable()
        {
            return IronSource.Agent.isRewardedVideoAvailable();
        }

        /// <summary>
        /// Shows the rewarded video.
        /// </summary>
        /// <param name="callback">Callback. located after the effective reward and takes a bool param indicating the success of the reward.</param>
        /// <returns>false if video is not available or not shown. true if actually being displayed.</returns>
        public bool ShowRewardedVideo(Action<bool> callback = null, Action closeCallback = null)
        {
            // When no video is ready, nothing is stored and neither callback will ever run; the
            // caller learns of it only from the false return.
            if (!IsRewardedVideoAvailable())
            {
                if(_showRewardedVideoPopup)
                {
                    ShowVideoErrorPopup();
                }
                return false;
            }

            _isRewardedVideoRunning = true;

            // Replaces any earlier callbacks, then chains RewardedVideoCallback after the
            // caller's, so the result also restarts the interstitial countdown and may show the
            // error popup. A null callback leaves only RewardedVideoCallback.
            _rewardedVideoCallback = callback;
            _rewardedVideoCallback += RewardedVideoCallback;
            _closedVideoCallback = closeCallback;

            SingletonMB<SoundManager>.instance.SetGlobalVolume(0);
            // Restarting the countdown at show time as well as on the result keeps an interstitial
            // from following straight after the video.
            ResetTimerInterstitial();
            IronSource.Agent.showRewardedVideo();
            return true;
        }

        private void RewardedVideoCallback(bool success)
        {
            ResetTimerInterstitial();

            if (_showRewardedVideoPopup && !success)
            {
                ShowVideoErrorPopup();
            }
        }

        /// <summary>
        /// Shows the currency rewarded video and rewards the player immediately.
        /// </summary>
        /// <param name="callback">Callback. Called at the end after the player has been rewarded. Takes a bool param indicating the success of the reward.</param>
        /// <returns>false if video is not available or not shown. true if actually being displayed.</returns>
        public bool ShowCurrencyRewardedVideo(Action<bool> callback = null)
        {
            // Builds a multicast delegate with the caller's callback first, then the currency
            // popup. It goes in as the close callback, always given true, while the reward
            // callback is null. Both therefore run when the video closes after a reward, and
            // neither runs on a timeout without reward.
            if (callback != null)
            {
                callback += CurrencyRewardedVideoCallback;
            }
            else
            {
                callback = CurrencyRewardedVideoCallback;
            }

            return ShowRewardedVideo(null, delegate { callback(true); } );
        }

        private void CurrencyRewardedVideoCallback(bool success)
        {
            if (_showRewardedVideoPopup)
            {
                if (success)
                {
                    var popup = PopupView.GetPopup<AnimatedCurrencyPopup>(noFade: true);
                    popup.SetAmount(rewardedVideoCurrency);
                    popup.SetAutoClaim(true);
                    PopupView.ShowPopup<AnimatedCurrencyPopup>(true);
                }
            }
        }

        /// <summary>
        /// Open and running are tracked apart: running is cleared only by the reward event or the
        /// failure timeout.
        /// </summary>
        private void RewardedVideoAdOpenedEvent()
        {
            _isRewardedVideoRunning = true;
            _isRewardedVideoOpen = true;
        }

        private void RewardedVideoAdClosedEvent()
        {
            _isRewardedVideoOpen = false;

            // A close with no reward yet gives the reward event one real-time second to arrive. If
            // it does arrive, RewardedVideoAdRewardedEvent sees the video closed and calls the
            // close callback itself.
            if (_isRewardedVideoRunning)
            {
                StartCoroutine(WaitForRewardEvent(1));
            }
            else
            {
                SingletonMB<SoundManager>.instance.SetGlobalVolume(1);

                if(_closedVideoCallback != null)
                {
                    _closedVideoCallback();
                }
            }
        }

        private IEnumerator WaitForRewardEvent(float duration)
        {
            // Real time, so the wait still ends while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(duration);

            // Still running means no reward came: only the reward callback gets false, and the
            // close callback is not called on this path.
            if(_isRewardedVideoRunning)
            {
                SingletonMB<SoundManager>.instance.SetGlobalVolume(1);

                if(_rewardedVideoCallback != null)
                {
                    _rewardedVideoCallback(false);
                }

                _isRewardedVideoRunning = false;
            }
        }

        private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
        {
            SingletonMB<SoundManager>.instance.SetGlobalVolume(1);

            // Cleared after use, so a second reward event for the same show finds no callback to
            // invoke.
            if (_rewardedVideoCallback != null)
            {
                _rewardedVideoCallback(true);
                _rewardedVideoCallback = null;
            }

            if(onRewardedVideoShown != null)
            {
                onRewardedVideoShown();
            }

            _isRewardedVideoRunning = false;

            // When the reward arrives after the close event, the close callback is called here
            // instead of in RewardedVideoAdClosedEvent.
            if (!_isRewardedVideoOpen)
            {
                if (_closedVideoCallback != null)
                {
                    _closedVideoCallback();
                }
            }
        }

        private void ShowVideoErrorPopup()
        {
            // The close label and body come from the inspector localization keys; the popup is
            // given no title.
            string closeText = LocalizationManager.instance.GetLocalizedString(_closeTextId);
            string text = LocalizationManager.instance.GetLocalizedString(_errorTextId);
            PopupView.ShowSimplePopup(null, text, closeText);
        }

        #region Banner
        public void ShowBanner()
        {
            if (IsAdsDisabled())
            {
                return;
            }

            // The first call only requests a load and shows nothing. Once BannerAdLoadedEvent sets
            // the flag, the next call displays the banner.
            if (!_isBannerLoaded)
            {
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            }
            else
            {
                IronSource.Agent.displayBanner();
            }
        }

        /// <summary>
        /// Leaves _isBannerLoaded set, so the next ShowBanner displays the same banner without a
        /// new load.
        /// </summary>
        public void HideBanner()
        {
            IronSource.Agent.hideBanner();
        }

        public void DestroyBanner()
        {
            IronSource.Agent.destroyBanner();
            // A destroyed banner is loaded again by the next ShowBanner.
            _isBannerLoaded = false;
        }

        private void BannerAdLoadedEvent()
        {
            _isBannerLoaded = true;
        }

        private void BannerAdLoadFailedEvent(IronSourceError error)
        {
            _isBannerLoaded = false;
            // Requests a new load at once after each failure, unless ads are off.
            ShowBanner();
        }

        #endregion
    }
}

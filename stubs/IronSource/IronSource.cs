// Stand-in for the ironSource mediation SDK (IronSource.Agent): ads "play" in unscaled time and raise IronSourceEvents; nothing is shown, no network.
using System;
using System.Collections;
using UnityEngine;

public class IronSource
{
    /// <summary>The SDK's single agent; Reset() replaces it.</summary>
    public static IronSource Agent { get; private set; } = new IronSource();

    /// <summary>Host/test switch: whether a rewarded video is on offer once the SDK is initialized.</summary>
    public bool rewardedVideoAvailable = true;
    /// <summary>How long a rewarded video or an interstitial plays, in unscaled seconds.</summary>
    public float adSeconds = 1f;

    public bool isInitialized { get; private set; }
    public bool consent { get; private set; }
    public bool isBannerDisplayed { get; private set; }
    public bool isAdShowing { get; private set; }
    private bool _interstitialReady, _bannerLoaded;

    /// <summary>Host/test: a fresh agent and no event subscribers (between tests).</summary>
    public static void Reset()
    {
        Agent = new IronSource();
        IronSourceEvents.Clear();
    }

    public void onApplicationPause(bool isPaused) { }
    public void setConsent(bool consent) { this.consent = consent; }
    public void init(string appKey, params string[] adUnits) { isInitialized = true; }
    public void shouldTrackNetworkState(bool track) { }
    public void validateIntegration() { Debug.Log("IronSource: integration validated (stand-in, no ad networks)."); }

    /// <summary>Before init nothing loads (and no failure is raised: the game retries on failure at once).</summary>
    public void loadInterstitial() { if (isInitialized) _interstitialReady = true; }
    public bool isInterstitialReady() { return _interstitialReady; }

    public void showInterstitial()
    {
        if (!_interstitialReady || isAdShowing) return;
        _interstitialReady = false;
        isAdShowing = true;
        IronSourceEvents.InterstitialShown();
        IronSourceRunner.After(adSeconds, () =>
        {
            isAdShowing = false;
            IronSourceEvents.InterstitialClosed();
        });
    }

    public bool isRewardedVideoAvailable() { return isInitialized && rewardedVideoAvailable && !isAdShowing; }

    /// <summary>Opened now; rewarded then closed once the video has played.</summary>
    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable()) return;
        isAdShowing = true;
        IronSourceEvents.RewardedVideoOpened();
        IronSourceRunner.After(adSeconds, () =>
        {
            isAdShowing = false;
            IronSourceEvents.RewardedVideoRewarded(new IronSourcePlacement("DefaultRewardedVideo", "Reward", 1));
            IronSourceEvents.RewardedVideoClosed();
        });
    }

    /// <summary>Loads the banner; it shows once displayBanner is called (the game's AdsManager relies on that).</summary>
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (!isInitialized) return;
        _bannerLoaded = true;
        IronSourceEvents.BannerLoaded();
    }

    public void displayBanner() { isBannerDisplayed = _bannerLoaded; }
    public void hideBanner() { isBannerDisplayed = false; }
    public void destroyBanner() { _bannerLoaded = false; isBannerDisplayed = false; }
}

/// <summary>Plays the SDK's delayed callbacks on a hidden object, in unscaled time.</summary>
internal sealed class IronSourceRunner : MonoBehaviour
{
    private static IronSourceRunner _instance;

    internal static void After(float seconds, Action action)
    {
        if (_instance == null)
        {
            var go = new GameObject("IronSourceNative");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<IronSourceRunner>();
        }
        _instance.StartCoroutine(Run(seconds, action));
    }

    private static IEnumerator Run(float seconds, Action action)
    {
        yield return new WaitForSecondsRealtime(seconds);
        action();
    }
}

// Stand-in for ironSource's IronSourceEvents, ad unit names, banner size/position, error and placement types.
using System;

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action onInterstitialAdClosedEvent;
    /// <summary>
    /// Nothing in this class raises this event or onBannerAdLoadFailedEvent, so load failures never
    /// reach subscribers in this stub, unlike ironSource, which raises them when an interstitial or
    /// banner fails to load.
    /// </summary>
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;

    internal static void RewardedVideoOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    internal static void RewardedVideoRewarded(IronSourcePlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
    internal static void RewardedVideoClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void InterstitialShown() { if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent(); }
    internal static void InterstitialClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }
    internal static void BannerLoaded() { if (onBannerAdLoadedEvent != null) onBannerAdLoadedEvent(); }

    internal static void Clear()
    {
        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onInterstitialAdShowSucceededEvent = null;
        onInterstitialAdClosedEvent = null;
        onInterstitialAdLoadFailedEvent = null;
        onBannerAdLoadedEvent = null;
        onBannerAdLoadFailedEvent = null;
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");
    public readonly string description;
    private IronSourceBannerSize(string description) { this.description = description; }
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourceError
{
    public readonly int code;
    public readonly string description;
    public IronSourceError(int code, string description) { this.code = code; this.description = description; }
    public override string ToString() { return code + " : " + description; }
}

public class IronSourcePlacement
{
    public readonly string placementName, rewardName;
    public readonly int rewardAmount;
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }
}

namespace IronSourceJSON
{
    /// <summary>Placeholder: the game names this namespace (AdsManager.cs) but uses none of its types.</summary>
    internal static class Json { }
}

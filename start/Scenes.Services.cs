using System.Collections.Generic;
using TORDATRA.BrariDex;
using TORDATRA.BrariDex.Tracking;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static TrickShotStart.Build;

namespace TrickShotStart
{
    public static partial class Scenes
    {
        /// <summary>Ids of the services' localized texts (rows of Localization.csv).</summary>
        private const int NoVideoTextId = 4001;

        /// <summary>The store's id of the no-ads product.</summary>
        public const string NoAdsProductId = "NoAds";

        /// <summary>The services' managers: consent and cross-promo, ads, tracking, game services, notifications, sharing, A/B tests.</summary>
        static partial void BootServices()
        {
            TelbetorSdkManager telbetor = Add<TelbetorSdkManager>("TelbetorSdkManager", null);
            // The consent input blocker is up from the boot, over everything; the manager's root is kept for the session.
            GameObject blocker = Make("GdprInputBlocker", telbetor.transform, typeof(Canvas), typeof(Image), typeof(GraphicRaycaster), typeof(GdprPopupInputBlocker));
            Stretch(blocker.transform);
            // The banner shows when the boot's cross-promo closes, before the Views are up.
            Add<BannerLauncher>("BannerLauncher", null);
            Add<AdsManager>("AdsManager", null)
                .Set("_showRewardedVideoPopup", true)
                .Set("_errorTextId", (LocalizationKey)NoVideoTextId)
                .Set("_closeTextId", LocalizationKey.COMMON_CLOSE)
                .Set("_autoUpdateInterstitialTimer", true)
                .Set("_iOSAppKey", "trickshot-ios")
                .Set("_androidAppKey", "trickshot-android");
            Add<TrackingManager>("TrackingManager", null).Set("_trackingHandlers", new TrackingHandler[0]);
            Add<GameServicesManager>("GameServicesManager", null)
                .Set("_leaderboards", new[] { new Leaderboard { name = "Score", gameCenterId = "score", gpgsId = "score" } })
                .Set("_autoReportLeaderboardName", "Score");
            Add<NotificationManager>("NotificationManager", null);
            Add<ViralityManager>("ViralityManager", null)
                .Set("_storeUrl", "https://apps.apple.com/app/trickshot")
                .Set("_facebookUrl", "https://www.facebook.com/trickshot")
                .Set("_instagramUrl", "https://www.instagram.com/trickshot")
                .Set("_twitterUrl", "https://twitter.com/trickshot")
                .Set("_youTubeUrl", "https://www.youtube.com/trickshot")
                .Set("_shareTitle", "TrickShot")
                .Set("_shareMessage", "I scored {0} in TrickShot!");
        }

        /// <summary>
        /// The services' UI: ad, leaderboard and share buttons on the home
        /// HUD, consent, rate and social buttons in the settings, a video-locked button in the game screen, the
        /// video-coins popup, and the debug overlays.
        /// </summary>
        static partial void ViewsServices(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views)
        {
            Add<ABTestManager>("ABTestManager", null);
            Transform hud = viewport.Find("Hud");
            RewardedVideoButton video = Button("VideoCoinsButton", hud, typeof(FCRewardedVideoButton)).GetComponent<RewardedVideoButton>();
            video.Set("_amountText", Label("VideoCoinsText", video.transform));
            // A codeless store button of the no-ads product, whose purchase turns the ads off for good.
            NoAdsButton noAds = Button("NoAdsButton", hud, typeof(IAPButton), typeof(NoAdsButton)).GetComponent<NoAdsButton>().Set("_noAdsShopItemId", NoAdsProductId);
            noAds.GetComponent<IAPButton>().productId = NoAdsProductId;
            noAds.GetComponent<IAPButton>().onPurchaseComplete.AddListener(product => AdsManager.instance.DisableAds(true));
            Button("LeaderboardButton", hud, typeof(LeaderBoardButton));
            Button("ShareButton", hud, typeof(ShareButton));
            Make("CrossPromoSquare", hud, typeof(CrossPromoSquare));

            Transform settings = popups.Find("SettingsPopup/SettingsButtons");
            Button("GdprButton", settings, typeof(GdprButton));
            Button("RateButton", settings, typeof(RateButton));
            SocialButton("FacebookButton", settings, SocialNetwork.Facebook);
            SocialButton("InstagramButton", settings, SocialNetwork.Instagram);
            SocialButton("TwitterButton", settings, SocialNetwork.Twitter);
            SocialButton("YouTubeButton", settings, SocialNetwork.YouTube);
            Button("PrivacyButton", settings, typeof(OpenURLButton)).GetComponent<OpenURLButton>().Set("openUrl", "https://www.tordatra.com/privacy");

            RewardedLockedButton locked = Button("VideoLockedButton", viewport.Find("GameScreen"), typeof(RewardedLockedButton)).GetComponent<RewardedLockedButton>();
            GameObject lockImage = Make("VideoLock", locked.transform);
            Label("VideoLockText", lockImage.transform, "Watch a video");
            locked.Set("lockImg", lockImage).Set("giveFirstXTimes", 1).Set("timesCounterKey", "VideoLockedButtonUses")
                .Set("rewardedAnalyticsKey", "VideoLocked").Set("onUnlockedClick", new UnityEvent());

            Transform canvas = viewport.parent;
            ObjectsDisabler disabler = Make("DebugTools", canvas, typeof(FPSDisplay), typeof(ObjectsDisabler)).GetComponent<ObjectsDisabler>();
            disabler.gameObjects = new List<GameObject>();
            disabler.additionalNames = new List<string> { "Hud", "Footer" };
            disabler.firstButtonPos = new Rect(10, 100, 500, 80);
        }

        private static void SocialButton(string name, Transform parent, SocialNetwork network)
            => Button(name, parent, typeof(SocialNetworkButton)).GetComponent<SocialNetworkButton>().Set("_socialNetwork", network);
    }
}

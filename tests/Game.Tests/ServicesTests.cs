/*
 * Drives the booted start scenes and reads what each service ends up with: consent flags and their
 * order against ad and tracking startup, rewarded, interstitial and banner ads with their muting
 * and time pausing, cross-promo, analytics events, A/B variants, leaderboard sign-in, notification
 * scheduling, sharing and links, and a few debug tools. Most tests Boot and then Wait about two
 * seconds so the splash and cross-promo are over before tapping. The asserts read recorded state
 * such as IronSource.Agent flags, Tenjin.calls, FB.activationCount, GameAnalytics.events, Social
 * and Application.openedUrls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Facebook.Unity;
using GameAnalyticsSDK;
using Telbetor;
using TMPro;
using TORDATRA.BrariDex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The services joined to the start: consent, ads, cross-promo, analytics, tracking, game services, notifications, sharing, debug tools.</summary>
    public class ServicesTests : World
    {
        /// <summary>
        /// While a cross-promo or an ad is up, these two helpers read music volume 0 and an enabled
        /// blocker canvas. Once it closes, the volume is above 0 and the canvas is disabled again.
        /// </summary>
        private static float MusicVolume => Find<AudioSource>("Music").volume;
        private static bool InputBlocked => Find<GdprPopupInputBlocker>().GetComponent<Canvas>().enabled;

        [Fact]
        public void ConsentFirstStartsAdsAndTrackingThenTheCrossPromoBlocksAndMutesUntilClosed()
        {
            // The cross-promo comes during the splash.
            TrickShotStart.Scenes.StartGame();
            // With no saved prefs, StartGame stores country 0 and consent 1. Ads then start with
            // consent, and tracking opts in before it connects.
            Assert.Equal((0, 1), (PlayerPrefs.GetInt("gdpr_country"), PlayerPrefs.GetInt("gdpr_consent")));
            Assert.NotNull(GameObject.Find("TelbetorPromo").GetComponent<TelbetorMessageHandler>());
            Assert.True(IronSource.Agent.isInitialized && IronSource.Agent.consent);
            Assert.Equal(new[] { "OptIn", "Connect" }, Tenjin.calls);
            Assert.Equal(1, FB.activationCount);
            // The engine's pause(false) after Awake is no resume; a pause, then a resume, is.
            foreach (bool paused in new[] { false, true, false }) Host.SendToAll("OnApplicationPause", paused);
            // Only the pause-then-resume pair counts, so the activation count goes from 1 at start
            // to 2.
            Assert.Equal(2, FB.activationCount);

            // At 0.6 s the cross-promo is up, blocking input and muting music. One second later it
            // has closed and the music plays again.
            Wait(0.6f);
            Assert.True(InputBlocked);
            Assert.Equal(0f, MusicVolume);
            Wait(1f);
            Assert.False(InputBlocked);
            Assert.True(MusicVolume > 0f);

            UntilViewsAreUp();
            Assert.Null(Tap("SettingsButton"));
            // With consent already given, a GdprButton tap is expected to return non-null. The
            // declined-consent test taps the same button and gets null.
            Assert.NotNull(Tap("GdprButton"));

            // A destroyed blocker no longer mutes for the next cross-promo.
            UnityEngine.Object.Destroy(Find<GdprPopupInputBlocker>().gameObject);
            // A new promo request with the blocker destroyed must leave the music playing, so the
            // muting goes through the blocker.
            TelbetorPromo.RequestTelbetorPromo(false);
            Wait(0.6f);
            Assert.True(MusicVolume > 0f);
        }

        [Fact]
        public void InAGdprCountryADeclinedConsentOptsOutAndTheGdprButtonAsksAgain()
        {
            // Country 1 with a saved consent of 0 is a remembered refusal. Ads start without
            // consent, tracking opts out before it connects, and FB is never activated.
            PlayerPrefs.SetInt("gdpr_country", 1);
            PlayerPrefs.SetInt("gdpr_consent", 0);
            Boot();
            Assert.False(IronSource.Agent.consent);
            Assert.Equal(new[] { "OptOut", "Connect" }, Tenjin.calls);
            Assert.Equal(0, FB.activationCount);
            Wait(2f);

            Assert.Null(Tap("SettingsButton"));
            // The GDPR button raises the blocker. About a second later the answer is yes: consent
            // is saved as 1, passed to the ads SDK and the blocker is released.
            Assert.Null(Tap("GdprButton"));
            Assert.True(InputBlocked);
            Wait(1.1f);
            Assert.Equal(1, PlayerPrefs.GetInt("gdpr_consent"));
            Assert.True(IronSource.Agent.consent);
            Assert.False(InputBlocked);
            // Tenjin.calls still has two entries, so answering yes later makes no further tracking
            // calls.
            Assert.Equal(2, Tenjin.calls.Count);
        }

        [Fact]
        public void AFirstLaunchInAGdprCountryWaitsForTheConsentAnswerBeforeStartingAds()
        {
            // Forcing the GDPR flag with no promotion makes a first launch store country 1 and no
            // consent key at all, so ads stay uninitialised behind the blocker.
            TelbetorPromo.inGdprCountry = true;
            TelbetorPromo.promotionAvailable = false;
            Boot();
            Assert.Equal((1, false), (PlayerPrefs.GetInt("gdpr_country"), PlayerPrefs.HasKey("gdpr_consent")));
            Assert.True(InputBlocked && !IronSource.Agent.isInitialized);
            // The SDK's own consent popup, answered yes.
            TelbetorPromo.ShowGDPR();
            // The answer takes effect after about a second, and only then does the ads SDK get
            // consent and the blocker go away.
            Wait(1.1f);
            Assert.True(IronSource.Agent.consent && !InputBlocked);
        }

        [Fact]
        public void RewardedVideoButtonMutesShowsTheVideoThenOffersItsCoins()
        {
            Boot();
            Wait(2f);
            Assert.Equal("+20", Find<UnityEngine.UI.Text>("VideoCoinsText").text);

            // The tap logs the rewarded selection as available and mutes the music, but shows no
            // popup yet. After the 1.1 s video the music comes back and the currency popup offers
            // the 20 coins shown on the button.
            Assert.Null(Tap("VideoCoinsButton"));
            Assert.Contains("design SelectRewarded:Currency:available 0", GameAnalytics.events);
            Assert.Equal(0f, MusicVolume);
            Assert.Null(PopupView.currentPopup);

            Wait(1.1f);
            Assert.True(MusicVolume > 0f);
            Assert.IsType<FCCurrencyPopup>(PopupView.currentPopup);
            Assert.Equal("20", Find<UnityEngine.UI.Text>("CurrencyAmount").text);
        }

        [Fact]
        public void WithNoVideoReadyTheButtonShowsTheNoVideoPopup()
        {
            // With no rewarded video ready, the same tap logs not_available and opens the simple
            // popup instead of muting.
            IronSource.Agent.rewardedVideoAvailable = false;
            Boot();
            Wait(2f);
            Assert.Null(Tap("VideoCoinsButton"));
            Assert.Contains("design SelectRewarded:Currency:not_available 0", GameAnalytics.events);
            Assert.IsType<SimplePopup>(PopupView.currentPopup);
            Assert.Equal(("No video available right now.", "Close"), (Find<TextMeshProUGUI>("Message").text, Find<TextMeshProUGUI>("MainButtonText").text));
        }

        [Fact]
        public void RewardedLockedButtonIsFreeForItsFirstUseThenUnlockedByAVideo()
        {
            Boot();
            Wait(2f);
            // On its first use the lock is hidden and the tap goes straight to onUnlockedClick,
            // making the count 1.
            Assert.Null(Tap("GameButton"));
            int clicks = 0;
            Find<RewardedLockedButton>("VideoLockedButton").onUnlockedClick.AddListener(() => clicks++);
            Assert.False(Find<Transform>("VideoLock").gameObject.activeSelf);
            Assert.Null(Tap("VideoLockedButton"));
            Assert.Equal(1, clicks);

            // The Hud's Home button is not on the game screen.
            MainProcess.instance.SetMode(0);
            // Back in mode 0 and onto the game screen again, the lock shows. The tap logs a
            // VideoLocked selection but does not fire the listener until the video ends 1.1 s
            // later, which brings the count to 2.
            Assert.Null(Tap("GameButton"));
            Assert.True(Find<Transform>("VideoLock").gameObject.activeSelf);
            Assert.Null(Tap("VideoLockedButton"));
            Assert.Contains("design SelectRewarded:VideoLocked:available 0", GameAnalytics.events);
            Assert.Equal(1, clicks);
            Wait(1.1f);
            Assert.False(Find<Transform>("VideoLock").gameObject.activeSelf);
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void InterstitialShowsWhenReadyAndDuePausingTimeAndSoundUntilClosedThenWaitsItsInterval()
        {
            Boot();
            Wait(2f);
            AdsManager ads = AdsManager.instance;
            // A ready and due interstitial sets both time scale and music volume to 0. Both return
            // once it closes after 1.1 s.
            ads.ShowInterstitialIfPossible();
            Assert.Equal((0f, 0f), (Time.timeScale, MusicVolume));
            Wait(1.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(MusicVolume > 0f);

            Wait(10f);
            // Ten seconds after the close the timer reads between 19 and 21, and a show call
            // leaves time running. After another 21 seconds the same call shows the ad and stops
            // time.
            Assert.InRange(ads.interstitialTimer, 19f, 21f);
            ads.ShowInterstitialIfPossible();
            Assert.Equal(1f, Time.timeScale);
            Wait(21f);
            ads.ShowInterstitialIfPossible();
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void BannerLoadsAtConsentShowsWhenTheCrossPromoClosesAndHidesOrIsDestroyed()
        {
            TrickShotStart.Scenes.StartGame();
            // At 0.2 s the banner is not displayed while the cross-promo is up. By 1.7 s it is
            // displayed and the BannerLauncher object has been removed.
            Wait(0.2f);
            Assert.False(IronSource.Agent.isBannerDisplayed);
            Wait(1.5f);
            Assert.True(IronSource.Agent.isBannerDisplayed);
            Assert.Null(GameObject.Find("BannerLauncher"));

            AdsManager ads = AdsManager.instance;
            // Hide and Show switch the display; Destroy also leaves it hidden.
            ads.HideBanner();
            Assert.False(IronSource.Agent.isBannerDisplayed);
            ads.ShowBanner();
            Assert.True(IronSource.Agent.isBannerDisplayed);
            ads.DestroyBanner();
            Assert.False(IronSource.Agent.isBannerDisplayed);
        }

        [Fact]
        public void DisablingAdsStopsBannerAndInterstitialsAndABoughtNoAdsHidesItsButton()
        {
            Boot();
            Wait(2f);
            AdsManager ads = AdsManager.instance;
            int disabled = 0;
            // The handler counts DisableAds calls. After one call the banner is hidden, an
            // interstitial no longer stops time, and the NoAds button still takes a tap with a
            // null result.
            ads.onAdsDisabled += () => disabled++;

            ads.DisableAds();
            Assert.Equal(1, disabled);
            Assert.False(IronSource.Agent.isBannerDisplayed);
            ads.ShowInterstitialIfPossible();
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Tap("NoAdsButton"));

            ads.EnableAds();
            Assert.False(ads.IsAdsDisabled());
            // Calling ShowBanner twice in a row still ends with the banner displayed.
            ads.ShowBanner();
            ads.ShowBanner();
            Assert.True(IronSource.Agent.isBannerDisplayed);
            // The static debug flag alone makes IsAdsDisabled true. It is cleared at once so it
            // cannot carry into other tests.
            AdsManager.disableAdsDebug = true;
            Assert.True(ads.IsAdsDisabled());
            AdsManager.disableAdsDebug = false;

            // Only the DisableAds(true) form hides the NoAds button, so only now is its tap
            // expected to return non-null.
            ads.DisableAds(true);
            Assert.NotNull(Tap("NoAdsButton"));
        }

        [Fact]
        public void WithNoAdsBoughtTheLaunchShowsNoCrossPromoNoBannerAndNoNoAdsButton()
        {
            // A saved purchased_noads of 1 means no blocker at 0.6 s, no banner or ready
            // interstitial by 2.1 s, and a hidden NoAds button.
            PlayerPrefs.SetInt("purchased_noads", 1);
            Boot();
            Wait(0.6f);
            Assert.False(InputBlocked);
            Wait(1.5f);
            Assert.False(IronSource.Agent.isBannerDisplayed || IronSource.Agent.isInterstitialReady());
            Assert.NotNull(Tap("NoAdsButton"));
        }

        [Fact]
        public void CrossPromoSquareShowsAfterAPromoGameOverPopupClosesAndHidesWhenAPopupShowsOrItIsDisabled()
        {
            Boot();
            Wait(2f);
            CrossPromoSquare square = Find<CrossPromoSquare>();
            // Five game overs make the last ad a cross-promo and store 5 under the GameOver key.
            for (int i = 0; i < 5; i++) GameOverManager.instance.UpdateGameOverCount();
            Assert.Equal(GameOverAd.CrossPromo, GameOverManager.instance.lastAd);
            Assert.Equal(5, PlayerPrefs.GetInt("GameOver"));

            // Closing the settings popup shows the square, and opening it again hides it. The
            // state is read from the private _isShowingSquare field.
            Assert.Null(Tap("SettingsButton"));
            Assert.Null(Tap("MainButton"));
            Assert.True((bool)Field(square, "_isShowingSquare"));
            Assert.Null(Tap("SettingsButton"));
            Assert.False((bool)Field(square, "_isShowingSquare"));
            // Hidden while the popup is up, it stays hidden when the popup closes.
            square.gameObject.SetActive(false);
            Assert.Null(Tap("MainButton"));
            Assert.False((bool)Field(square, "_isShowingSquare"));
        }

        [Fact]
        public void DesignAndProgressionEventsReachGameAnalyticsThroughTheAdapter()
        {
            Boot();
            // Focusing the inventory logs a design event. A progression event is logged as its
            // status, world:level and score, for example Complete World1:Level3 120.
            Assert.Null(Tap("FooterInventory"));
            Assert.Contains("design HomeScreenFocus:InventoryPage 0", GameAnalytics.events);
            AnalyticsManager.LogProgressionEvent(AnalyticsManager.ProgressionEvent.Complete, "World1", "Level3", score: 120);
            Assert.Equal("progression Complete World1:Level3 120", GameAnalytics.events.Last());
        }

        [Fact]
        public void ABTestPicksAWeightedVariantAndKeepsIt()
        {
            Boot();
            string picked = null;
            // Each variant's callback writes its own name into picked, so the test sees which
            // variant InitABTest chose.
            ABTestVariant Variant(string name, float weight) => new ABTestVariant { name = name, weight = weight, onVariantSelected = () => picked = name };

            // Weights 0 and 1 force On. The choice is saved as 1 under ABTest_SlowMotion and
            // logged as a design event.
            ABTestManager.instance.InitABTest("SlowMotion", Variant("Off", 0f), Variant("On", 1f));
            Assert.Equal(("On", 1), (picked, PlayerPrefs.GetInt("ABTest_SlowMotion")));
            Assert.Equal("design ABTest_SlowMotion:On 0", GameAnalytics.events.Last());

            // Run again with the weights swapped, the saved On is kept instead of being drawn
            // again.
            ABTestManager.instance.InitABTest("SlowMotion", Variant("Off", 1f), Variant("On", 0f));
            Assert.Equal("On", picked);
        }

        [Fact]
        public void SignInOnWakeReportsTheBestScoreAndTheLeaderboardButtonOpensTheLeaderboard()
        {
            PlayerPrefs.SetInt("bestScore", 42);
            Boot();
            // A saved best of 42 is reported under the leaderboard id during the sign-in at boot.
            Assert.Equal(new[] { new KeyValuePair<string, long>("com.tordatra.trickshot.score", 42) }, Social.reportedScores);
            Assert.Null(Tap("LeaderboardButton"));
            Assert.Equal(1, Social.leaderboardShownCount);
        }

        [Fact]
        public void AfterADeclinedSignInTheLeaderboardButtonSignsInBeforeOpening()
        {
            PlayerPrefs.SetInt("bestScore", 42);
            // With sign-in refused at boot, no score is reported. The first leaderboard tap signs
            // in and reports the score without opening the board, and only the second tap opens
            // it.
            Social.signInAccepted = false;
            Boot();
            Assert.Empty(Social.reportedScores);
            Social.signInAccepted = true;
            Assert.Null(Tap("LeaderboardButton"));
            Assert.Equal((1, 0), (Social.reportedScores.Count, Social.leaderboardShownCount));
            Assert.Null(Tap("LeaderboardButton"));
            Assert.Equal(1, Social.leaderboardShownCount);
        }

        [Fact]
        public void PauseSchedulesEachJobWithADelayAndResumeCancelsThemAll()
        {
            Boot();
            NotificationManager.instance.RegisterScheduler(() => new NotificationJob { title = "Gift", message = "Come back", delay = TimeSpan.FromHours(2) });
            NotificationManager.instance.RegisterScheduler(() => new NotificationJob { title = "Now", delay = TimeSpan.Zero });

            // Pausing schedules the registered jobs next to the game's own. The zero-delay job is
            // left out, and resuming clears every scheduled notification. The resume also counts
            // as an FB activation, 1 at boot plus this one.
            Host.SendToAll("OnApplicationPause", true);
            // Beside the game's own (the daily missions').
            var scheduled = Assets.SimpleAndroidNotifications.NotificationManager.scheduled.Select(n => (n.title, n.message, n.delay)).ToList();
            Assert.Contains(("Gift", "Come back", TimeSpan.FromHours(2)), scheduled);
            Assert.DoesNotContain(scheduled, n => n.title == "Now");
            Host.SendToAll("OnApplicationPause", false);
            Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.scheduled);
            Assert.Equal(2, FB.activationCount);
        }

        [Fact]
        public void ShareSendsTheScreenshotAndScoreAndTheOtherButtonsOpenTheirPages()
        {
            Boot();
            // With score 7, the share tap raises the screenshot event and makes exactly one Java
            // call to the native share class.
            StatsManager.instance.SetScore(7);
            bool screenshot = false;
            ViralityManager.onInitiateScreenshot += () => screenshot = true;
            Assert.Null(Tap("ShareButton"));
            Assert.True(screenshot);
            AndroidJavaObject.JavaCall share = AndroidJavaObject.calls.Single();
            Assert.Equal(("com.valdemex.nativeshare.Sharing", "shareImageAndText"), (share.className, share.methodName));
            // Arguments 1 and 2 are the title and the message with the score. Argument 3 is the
            // path of a screenshot file, which must exist.
            Assert.Equal(new object[] { "TrickShot", "I scored 7 in TrickShot!" }, share.args.Skip(1).Take(2));
            Assert.True(File.Exists((string)share.args[3]));

            Assert.Null(Tap("SettingsButton"));
            // Each settings button opens its own page, and the opened URLs are compared in tap
            // order.
            foreach (string button in new[] { "RateButton", "FacebookButton", "InstagramButton", "TwitterButton", "YouTubeButton", "PrivacyButton" })
                Assert.Null(Tap(button));
            Assert.Equal(new[] { "https://apps.apple.com/app/trickshot", "https://www.facebook.com/trickshot", "https://www.instagram.com/trickshot",
                "https://twitter.com/trickshot", "https://www.youtube.com/trickshot", "https://www.tordatra.com/privacy" }, Application.openedUrls);
        }

        [Fact]
        public void FpsDisplayAveragesTheFrameTimeAndObjectsDisablerFindsItsObjects()
        {
            Boot();
            Wait(2f);
            // After 2 s the averaged frame time, read from the private deltaTime field, must fall
            // between 0.032 and 0.035 seconds.
            Assert.InRange((float)Field(Find<FPSDisplay>(), "deltaTime"), 0.032f, 0.035f);
            Assert.Equal(new[] { "Hud", "Footer" }, Find<ObjectsDisabler>().gameObjects.Select(go => go.name));
        }

        [Fact]
        public void GreenScreenHidesTheBackgroundAndPaintsTheGradientGreen()
        {
            // Built by hand without Boot: the green screen deactivates the background container,
            // clears the gradient's sprite and tints it pure green.
            GameObject background = TrickShotStart.Build.Make("BackgroundContainer");
            UnityEngine.UI.Image gradient = TrickShotStart.Build.Add<UnityEngine.UI.Image>("BGGradientImage", null);
            gradient.sprite = new Sprite { name = "Gradient" };
            GreenScreen.SwitchToGreenScreen();
            Assert.False(background.activeSelf);
            Assert.Equal((null, Color.green), (gradient.sprite, gradient.color));
        }

        [Fact]
        public void SlackLoggerPostsTheMessageAsAJsonStringToTheGivenAddress()
        {
            // A listener on port 0 gets a free port from the system. It is stopped so the
            // HttpListener can take that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The context is requested before Print, so the listener is already waiting when the
            // POST arrives.
            Task<HttpListenerContext> request = listener.GetContextAsync();

            // The message holds quotes, a backslash and a newline. The body must carry each one as
            // its JSON escape inside the text field.
            SlackLogger.Print("http://127.0.0.1:" + port + "/hook", "Boot \"done\"\\\n");
            // The ten-second limit ends the test if no request ever comes.
            Assert.True(request.Wait(TimeSpan.FromSeconds(10)));
            HttpListenerContext context = request.Result;
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            // Closing the response lets the logger's request finish.
            context.Response.Close();
            Assert.Equal(("POST", "/hook", "application/json"), (context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.ContentType));
            Assert.Equal("{\"text\":\"Boot \\\"done\\\"\\\\\\n\"}", body);
        }

        [Fact]
        public void MetadataCaptureWritesAScreenshotPerJobAtItsResolutionAndRestoresTime()
        {
            var resolutions = new List<int>();
            var jobs = new List<MetadataCaptureJob> { new MetadataCaptureJob { width = 1242, height = 2688, index = 1 }, new MetadataCaptureJob { width = 2048, height = 2732, index = 2 } };
            string[] before = Directory.Exists("Screenshots") ? Directory.GetFiles("Screenshots") : new string[0];
            // Two jobs at 1242x2688 and 2048x2732 are sent with a final argument of 0, and time
            // stops while they run.
            MetadataCaptureRuntime.GetInstance().SendCaptureJobs(jobs, resolutions.Add, 0);
            Assert.Equal(0f, Time.timeScale);
            Wait(0.1f);
            // Files that were already in Screenshots are excluded and the new ones are deleted, so
            // reruns start from the same state. Each name ends in _WIDTHxHEIGHT.png.
            string[] written = Directory.GetFiles("Screenshots").Except(before).ToArray();
            foreach (string file in written) File.Delete(file);
            Assert.Equal(new[] { "1242x2688.png", "2048x2732.png" }, written.Select(f => f.Substring(f.LastIndexOf('_') + 1)).OrderBy(s => s));
            // The callback receives 1 and 2, matching the jobs' index values, then 0. Time scale
            // returns to 1 afterwards.
            Assert.Equal(new[] { 1, 2, 0 }, resolutions);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}

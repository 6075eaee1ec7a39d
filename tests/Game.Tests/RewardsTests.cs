/*
 * Checks the economy's reward flows in the start's scenes: the fortune wheels and their spin
 * animation, the daily gift week, special events, coin popups, VIP and store popups. Tests boot
 * from reset state, then steer outcomes through reflection helpers (Field, Set) that read and
 * write private fields. Examples are reward weights, event lists and wheel wiring. Prefs such as
 * dailyGift_lastSessionDate and dailyGift_dailyRewardStep are written before Relaunch to stage a
 * given day. Assertions then read UI labels by object name, popups via PopupView.currentPopup, the
 * balance in StatsManager, and reminders in the notification list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using TrickShot;
using TrickShotStart;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TrickShotStart.Build;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

namespace Game.Tests
{
    /// <summary>The economy's rewards in the start's scenes: wheels, daily gift, events, coin popups, VIP and purchases.</summary>
    public class RewardsTests : World
    {
        /// <summary>
        /// Each test starts as a fresh launch: the ads agent is reset, the VIP subscription is
        /// unowned and has an empty price, and no reminders are scheduled.
        /// </summary>
        public RewardsTests()
        {
            // The SDK stand-ins keep their state in statics of their own: a new launch starts them fresh.
            IronSource.Reset();
            CodelessIAPStoreListener.Instance.SetOwned(VIPManager.VIP_SUBSCRIPTION_ID, false);
            CodelessIAPStoreListener.Instance.GetProduct(VIPManager.VIP_SUBSCRIPTION_ID).metadata.localizedPriceString = "";
            Notifications.scheduled.Clear();
            UsePrefsFile();
        }

        /// <summary>
        /// Labels are either legacy UI Text or TMP_Text. Text is tried first and anything else is
        /// cast to TMP_Text, so a name on any other Graphic throws.
        /// </summary>
        private static string TextOf(string name) => Find<Graphic>(name) is Text t ? t.text : ((TMP_Text)Find<Graphic>(name)).text;

        /// <summary>
        /// The wheel is reached through the button's private container field; the cast throws if
        /// that container holds another kind of wheel.
        /// </summary>
        private static ShrinkingFortuneWheel Wheel()
            => (ShrinkingFortuneWheel)((UnlimitedFortuneWheelContainer)Field(Find<UnlimitedFortuneWheelButton>(), "_fortuneWheelContainer")).wheel;

        /// <summary>Only the rewards of the given field can be won.</summary>
        private static void OnlyWin(string rewardsField)
        {
            // Each reward in the chosen field gets weight 1 and every other one 0, so a weighted
            // pick can only land in that group. For example, OnlyWin("_skinRewards") zeroes all
            // coin and XP rewards. A field name not in the list zeroes all three groups.
            foreach (string f in new[] { "_currencyRewards", "_xpRewards", "_skinRewards" })
                foreach (FortuneWheelReward r in (IEnumerable<FortuneWheelReward>)Field(Wheel(), f))
                    r.Set("_weight", f == rewardsField ? 1f : 0f);
        }

        /// <summary>Consent is given and the ads SDK starts, as on every launch.</summary>
        private static void StartAds()
        {
            // Reading the instances brings both singletons up; the short wait lets their startup
            // run.
            _ = AdsManager.instance;
            _ = TelbetorSdkManager.instance;
            Wait(0.1f);
        }

        /// <summary>
        /// Same day count as the run tests: DayId() is today, DayId() - 1 yesterday.
        /// </summary>
        private static int DayId() => Mathf.Abs((int)((new DateTime(2000, 1, 1, 9, 0, 0, DateTimeKind.Utc) - DateTime.Now).TotalDays));

        [Fact]
        public void FreeSpinPaysAndShrinksTheWheelThenAVideoBuysTheNextSpin()
        {
            Boot();
            StartAds();
            OnlyWin("_currencyRewards");
            int coins = StatsManager.instance.currency;

            Assert.Null(Tap("FortuneWheelButton"));
            Assert.IsType<UnlimitedFortuneWheelPopup>(PopupView.currentPopup);
            // The pies show 100, 25 and 50 in that order. Since only coins can be won, the +100
            // checked later means the spin landed on the first pie.
            Assert.Equal(new[] { "100", "25", "50" }, new[] { TextOf("PieAmount0"), TextOf("PieAmount1"), TextOf("PieAmount2") });
            Assert.Null(Tap("WheelSpinButton"));
            // The won coins fly to the balance, which takes them as they land.
            Assert.Equal(coins, StatsManager.instance.currency);
            // The spin stores when the next free spin is due.
            Assert.True(PlayerPrefs.HasKey("nextFreeSpin"));
            Assert.NotNull(Tap("MainButton"));

            // Nine seconds covers the spin, the coin flight and the shrink. After it the wheel
            // keeps 3 rewards, and the timer shows 03:5x:xx or 04:5x:xx.
            Wait(9f);
            Assert.Equal(coins + 100, StatsManager.instance.currency);
            Assert.True(Find<ShrinkingFortuneWheelObject>().IsShrinked());
            Assert.Equal(3, Wheel().GetAvailableRewards().Count);
            Assert.Matches(@"^0[34]:5\d:\d\d$", TextOf("WheelTimerText"));
            Assert.True(Find<Text>("VideoSpinLabel").gameObject.activeSelf);

            // With the free spin used, this spin goes through a rewarded video. The video's
            // counter in prefs becomes 1 and the free label returns.
            Assert.Null(Tap("WheelSpinButton"));
            Wait(2f);
            Assert.Equal(1, PlayerPrefs.GetInt("fortuneWheelContainerRewardedAd"));
            Assert.True(Find<Text>("FreeSpinLabel").gameObject.activeSelf);
        }

        [Fact]
        public void AWonSkinIsUnlockedAndShownOnceTheWheelHasSpun()
        {
            Boot();
            OnlyWin("_skinRewards");
            Assert.Null(Tap("FortuneWheelButton"));
            // The last available reward is taken as the skin that will be won, as only skin
            // rewards have weight.
            SkinData skin = ((SkinFortuneWheelReward)Wheel().GetAvailableRewards().Last()).skin;
            Assert.Null(Tap("WheelSpinButton"));
            // The skin is unlocked as soon as the spin is tapped, before the animation ends.
            Assert.True(skin.isUnlocked);
            Assert.IsType<UnlimitedFortuneWheelPopup>(PopupView.currentPopup);
            Wait(9f);
            Assert.True(Find<ShrinkingFortuneWheelObject>().IsShrinked());

            // Closing the wheel opens the skin popup, and the won skin is now the selected one in
            // its category.
            Assert.Null(Tap("MainButton"));
            Assert.IsType<FCSkinPopup>(PopupView.currentPopup);
            Assert.Same(skin, SkinManager.instance.GetSelectedSkin(skin.category));
        }

        [Fact]
        public void ASevenSliceWheelLandsOnTheChosenRewardAfterItShrank()
        {
            // A wheel is built from scratch: seven pies under a disc, each with its own reward
            // item. PieProperty is a private nested type, so each one is made by reflection with
            // constructor arguments in this order: pie transform, back image, item, ring image.
            ShrinkingFortuneWheelObject wheel = Add<ShrinkingFortuneWheelObject>("Wheel", null);
            Transform disc = Make("WheelDisc", wheel.transform).transform;
            Type pieType = typeof(ShrinkingFortuneWheelObject).GetNestedType("PieProperty", System.Reflection.BindingFlags.NonPublic);
            Array pies = Array.CreateInstance(pieType, 7);
            for (int i = 0; i < 7; i++)
            {
                FortuneWheelRewardItem item = Add<FortuneWheelRewardItem>("Item", null).Set("_icon", Add<Image>("Icon", null)).Set("_text", Label("Text", null)).Set("_skinIcon", Add<Image>("Skin", null));
                pies.SetValue(Activator.CreateInstance(pieType, Make("Pie" + i, disc).transform, Add<Image>("Back", null), item, Add<Image>("Ring", null)), i);
            }
            // A linear rotation curve and a high _ajustSpeed are set for the spin animation.
            wheel.Set("_pieProperties", pies).Set("_wheel", disc).Set("_tip", Make("Tip").transform).Set("_rotationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)).Set("_ajustSpeed", 1000f);
            var rewards = Enumerable.Range(0, 7).Select(i => (FortuneWheelReward)ScriptableObject.CreateInstance<XpFortuneWheelReward>()).ToList();
            wheel.FillRewards(rewards);
            // Two spins in a row, landing on reward 2 and then reward 4; the second starts after
            // the wheel shrank from the first.
            foreach (int won in new[] { 2, 4 })
            {
                wheel.LaunchSpinAnimation(rewards[won], null);
                Wait(9f);
            }
            // Pie4 must sit under the tip: the disc's angle plus the pie's local angle must be
            // near 0 modulo 360. DeltaAngle folds a sum of 360 to 0, e.g. a disc at 300 and a pie
            // at 60. The precision argument is in decimal places.
            Assert.Equal(0f, Mathf.DeltaAngle(0f, disc.localEulerAngles.z + disc.Find("Pie4").localEulerAngles.z), 1);
        }

        [Fact]
        public void TheWheelButtonBadgesAFreeSpinAndTheReminderIsScheduledOnPause()
        {
            Boot();
            OnlyWin("_currencyRewards");
            // With no spin taken yet, the button shows its badge.
            Assert.True(Find<UnlimitedFortuneWheelButton>().transform.Find("FortuneWheelBadge").gameObject.activeSelf);
            Assert.Null(Tap("FortuneWheelButton"));
            Assert.Null(Tap("WheelSpinButton"));

            // Saving before Relaunch keeps nextFreeSpin, so the next boot sees the spin as used.
            PlayerPrefs.Save();
            Relaunch();
            Boot();
            Assert.False(Find<UnlimitedFortuneWheelButton>().transform.Find("FortuneWheelBadge").gameObject.activeSelf);
            // Pausing must schedule the free spin reminder 239 to 240 minutes ahead.
            Host.SendToAll("OnApplicationPause", true);
            Notifications.ScheduledNotification reminder = Notifications.scheduled.Single(n => n.title == "Free spin ready!");
            Assert.Equal("Come back and spin the wheel.", reminder.message);
            Assert.InRange(reminder.delay.TotalMinutes, 239, 240);
        }

        /// <summary>
        /// Makes a slice with a child image and a label named after it, so TextOf(name + "Text")
        /// reads the slice's text.
        /// </summary>
        private static GameObject Slice(string name, Transform parent)
        {
            GameObject slice = Make(name, parent);
            Add<Image>(name + "Image", slice.transform);
            Label(name + "Text", slice.transform);
            return slice;
        }

        [Fact]
        public void TheMultipliedWheelPaysTheCoinsTimesTheBonusMultiplier()
        {
            Boot();
            // The popup's wheel is the two-ring one, for a wheel of coins and multipliers.
            UnlimitedFortuneWheelPopup popup = Find<UnlimitedFortuneWheelPopup>();
            MultipliedCurrencyWheelObject rings = Add<MultipliedCurrencyWheelObject>("Rings", popup.transform);
            Transform r = rings.transform;
            // Every private part of the two-ring wheel is wired by hand: slices, rotating rings,
            // images, masks and pickers.
            rings.Set("_currencies", new[] { Slice("CoinSlice", r) }).Set("_multipliers", new[] { Slice("MultiplierSlice", r) })
                .Set("_smallWheelRotatingPart", Make("SmallRing", r).transform).Set("_largeWheelRotatingPart", Make("LargeRing", r).transform)
                .Set("_smallWheelImg", Add<Image>("SmallImage", r)).Set("_largeWheelImg", Add<Image>("LargeImage", r))
                .Set("_smallWheelMask", Add<Image>("SmallMask", r)).Set("_largeWheelMask", Add<Image>("LargeMask", r)).Set("_centerWheelMask", Add<Image>("CenterMask", r))
                .Set("_smallWheelPicker", Make("SmallPicker", r)).Set("_largeWheelPicker", Make("LargePicker", r)).Set("_completeWheelPicker", Make("CompletePicker", r))
                .Set("_rotationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)).Set("_ajustSpeed", 90f);
            popup.Set("_fortuneWheelObject", rings);
            var coins = ScriptableObject.CreateInstance<MultipliableCurrencyWheelReward>();
            coins.currencyAmount = 50;
            var x3 = ScriptableObject.CreateInstance<MultipliableCurrencyWheelReward>();
            x3.multiplierAmount = 3;
            MultipliedCurrencyWheel wheel = ScriptableObject.CreateInstance<MultipliedCurrencyWheel>()
                .Set("_currencyRewards", new[] { coins }).Set("_multiplierRewards", new[] { x3 });
            // The button's container is replaced by one holding this wheel, so opening the popup
            // shows the 50 coins and the X 3 multiplier.
            Find<UnlimitedFortuneWheelButton>().Set("_fortuneWheelContainer", ScriptableObject.CreateInstance<UnlimitedFortuneWheelContainer>().Set("_fortuneWheel", wheel));
            int balance = StatsManager.instance.currency;

            Assert.Null(Tap("FortuneWheelButton"));
            Assert.Equal(("50", "X 3"), (TextOf("CoinSliceText"), TextOf("MultiplierSliceText")));
            // The first spin adds 50. After the second, the balance is 150 above the start, which
            // is 50 × 3 in all.
            Assert.Null(Tap("WheelSpinButton"));
            Wait(6f);
            Assert.Equal(balance + 50, StatsManager.instance.currency);
            Assert.Null(Tap("WheelSpinButton"));
            Wait(6f);
            Assert.Equal(balance + 150, StatsManager.instance.currency);
        }

        /// <summary>
        /// Rows come back in child order, so index 0 is day 1.
        /// </summary>
        private static TSDailyGiftItem[] Rows() => Find<TSDailyGiftPopup>().GetComponentsInChildren<TSDailyGiftItem>();

        /// <summary>
        /// Inactive labels are searched too. Single throws if the row has no text of that name, or
        /// more than one.
        /// </summary>
        private static string RowText(int row, string name)
            => Rows()[row].GetComponentsInChildren<TMP_Text>(true).Single(t => t.name == name).text;

        /// <summary>The player came yesterday and has claimed the given number of days of the week.</summary>
        private static void CameYesterday(int claimedDays)
        {
            // The step is how many days of the week are claimed. Yesterday as the last session
            // keeps the streak going.
            PlayerPrefs.SetInt("dailyGift_isFirstSession", 1);
            PlayerPrefs.SetInt("dailyGift_lastSessionDate", DayId() - 1);
            PlayerPrefs.SetInt("dailyGift_dailyRewardStep", claimedDays);
        }

        [Fact]
        public void TodaysGiftOpensOnStartPaysItsCoinsOnceAndAdvancesTheStreak()
        {
            // With one day claimed, row 0 shows taken and today is row 1: "Day 2" paying 100.
            CameYesterday(1);
            Boot();
            int rewardEvents = 0;
            // The handler only counts onReward calls; the count must stay 0, since a plain claim
            // pays through the coin popup instead.
            TSDailyGiftPopup.onReward += (row, multiplier) => rewardEvents++;
            Wait(0.1f);
            Assert.IsType<TSDailyGiftPopup>(PopupView.currentPopup);
            Assert.Equal(("Daily gift", "Claim", "Ready"), (TextOf("Title"), TextOf("MainButtonText"), TextOf("DailyGiftButtonText")));
            Assert.Equal(("Day 2", "+ 100"), (RowText(1, "DayText"), RowText(1, "AmountText")));
            Assert.True(Rows()[0].transform.Find("TakenIcon").gameObject.activeSelf);
            int coins = StatsManager.instance.currency;

            Assert.Null(Tap("MainButton"));
            Assert.IsType<FCCurrencyPopup>(PopupView.currentPopup);
            Assert.Equal("100", TextOf("CurrencyAmount"));
            Assert.Null(Tap("MainButton"));
            Wait(3f);
            Assert.Equal(coins + 100, StatsManager.instance.currency);
            Assert.Equal(0, rewardEvents);
            // The claim moves the step from 1 to 2, and the button switches from Ready to a
            // countdown.
            Assert.Equal(2, PlayerPrefs.GetInt("dailyGift_dailyRewardStep"));
            Assert.Null(PopupView.currentPopup);
            Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf("DailyGiftButtonText"));

            // Reopened after the claim, the popup only offers Close and marks row 1 taken.
            Assert.Null(Tap("DailyGiftButton"));
            Assert.Equal("Close", TextOf("MainButtonText"));
            Assert.True(Rows()[1].transform.Find("TakenIcon").gameObject.activeSelf);
            Host.SendToAll("OnApplicationPause", true);
            Notifications.ScheduledNotification reminder = Notifications.scheduled.Single(n => n.title == "Your daily gift is ready!");
            // The reminder's delay must match the time until the next reward, within one second.
            Assert.InRange((reminder.delay - DailyGiftManager.instance.GetTimeSpanUntilNextReward()).TotalSeconds, 0, 1);
        }

        [Fact]
        public void TheGiftAndVipButtonsLeaveTheirEventsWhenDestroyed()
        {
            Boot();
            // Destroy takes effect at the end of a frame. Host.Step runs that frame before the
            // static events are checked for handlers left on destroyed objects.
            UnityEngine.Object.Destroy(Find<TSDailyGiftButton>().gameObject);
            UnityEngine.Object.Destroy(Find<SubscriptionButton>().gameObject);
            Host.Step();
            Assert.False(HoldsDestroyed(typeof(ModeView), "OnModeEnterTransitionComplete"));
            Assert.False(HoldsDestroyed(typeof(VIPManager), "onVIPStatusChanged"));
        }

        [Fact]
        public void TheFirstSessionOpensNoGiftAndAMissedDayRestartsTheWeek()
        {
            // Fresh prefs are a first session: no gift popup, yet the button reads Ready.
            Boot();
            Wait(0.1f);
            Assert.Null(PopupView.currentPopup);
            Assert.Equal("Ready", TextOf("DailyGiftButtonText"));

            CameYesterday(3);
            // The last session two days ago breaks the streak, so the popup opens on a new week:
            // step 0 and row 0 not taken.
            PlayerPrefs.SetInt("dailyGift_lastSessionDate", DayId() - 2);
            PlayerPrefs.Save();
            Relaunch();
            Boot();
            Wait(0.1f);
            Assert.IsType<TSDailyGiftPopup>(PopupView.currentPopup);
            Assert.Equal(0, PlayerPrefs.GetInt("dailyGift_dailyRewardStep"));
            Assert.False(Rows()[0].transform.Find("TakenIcon").gameObject.activeSelf);
        }

        [Fact]
        public void TheSecretDayGivesItsSkinOnceThenItsRowPaysItsCoins()
        {
            // Six days claimed makes today row 6, the secret day, showing Ninja.
            CameYesterday(6);
            Boot();
            var paid = new List<int>();
            TSDailyGiftPopup.onReward += (row, multiplier) => paid.Add(row.GetCurrencyReward() * multiplier);
            Wait(0.1f);
            Assert.Equal(("Day 7", "Ninja"), (RowText(6, "DayText"), RowText(6, "SecretName")));
            SkinData ninja = SkinManager.instance.GetSkin<SkinData>("secret_ninja");

            Assert.Null(Tap("MainButton"));
            Assert.True(ninja.isUnlocked);
            Assert.IsType<SpecialEventGiftPopup>(PopupView.currentPopup);
            Assert.Equal("A secret skin!", TextOf("Title"));
            // The secret day's onReward pays 0 coins (row coins × multiplier). The step wraps from
            // 6 back to 0.
            Assert.Equal(new[] { 0 }, paid);
            Assert.Equal(0, PlayerPrefs.GetInt("dailyGift_dailyRewardStep"));

            // Day 7 again: the ninja skin is already owned, so this time the row pays its 500
            // coins with no popup after. paid ends as 0 then 500, one entry per claim.
            CameYesterday(6);
            PlayerPrefs.Save();
            Relaunch();
            Boot();
            TSDailyGiftPopup.onReward += (row, multiplier) => paid.Add(row.GetCurrencyReward() * multiplier);
            Wait(0.1f);
            Assert.Equal("+ 500", RowText(6, "AmountText"));
            Assert.Null(Tap("MainButton"));
            Assert.Equal(new[] { 0, 500 }, paid);
            Assert.Null(PopupView.currentPopup);
        }

        /// <summary>
        /// Builds an event with one language and one region, for the decoys below.
        /// </summary>
        private static SpecialEvent Event(string id, DateTime start, DateTime end, SystemLanguage language, string region)
            => ScriptableObject.CreateInstance<SpecialEvent>().Set("_id", id).Set("_startTime", (UDateTime)start).Set("_endTime", (UDateTime)end)
                .Set("_languages", new List<SystemLanguage> { language }).Set("_regions", new List<string> { region });

        /// <summary>Boots with one of the start's events (0 Halloween, 1 Christmas) running now, after events that do not run here.</summary>
        private static SpecialEvent BootDuring(int startEvent)
        {
            Scenes.Register();
            SceneManager.LoadNow("Boot");
            SpecialEventsManager manager = Find<SpecialEventsManager>();
            SpecialEvent running = ((List<SpecialEvent>)Field(manager, "specialEvents"))[startEvent];
            // The running event gets English and the current region's three-letter code, so it
            // matches here. The decoys differ in their window, language or region.
            string region = RegionInfo.CurrentRegion.ThreeLetterISORegionName;
            running.Set("_startTime", (UDateTime)DateTime.Now.AddDays(-1)).Set("_endTime", (UDateTime)DateTime.Now.AddDays(1))
                .Set("_languages", new List<SystemLanguage> { SystemLanguage.English }).Set("_regions", new List<string> { region });
            // The running event is placed last, after three that must be skipped: one already
            // ended, one French-only and one for another region.
            manager.Set("specialEvents", new List<SpecialEvent>
            {
                Event("ended", DateTime.Now.AddDays(-3), DateTime.Now.AddDays(-1), SystemLanguage.English, region),
                Event("french", DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1), SystemLanguage.French, region),
                Event("elsewhere", DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1), SystemLanguage.English, "XYZ"),
                running,
            });
            UntilViewsAreUp();
            return running;
        }

        [Fact]
        public void TheEventRunningHereIsFoundAndGivesTheHomeItsLook()
        {
            // Index 1 is Christmas, whose theme, sky material and white confetti must show on the
            // home.
            SpecialEvent christmas = BootDuring(1);
            Assert.Same(christmas, SpecialEventsManager.instance.currentEvent);
            Assert.True(Find<Text>("ChristmasTheme").gameObject.activeSelf);
            Assert.False(Find<Text>("ClassicTheme").gameObject.activeSelf);
            Assert.Equal("SnowySky", Find<MeshRenderer>("HomeSky").sharedMaterial.name);
            Assert.Equal(Color.white, Find<ParticleSystem>("HomeConfetti").main.startColor.color);
        }

        [Fact]
        public void TheEventGiftSkinIsGivenOnceWithItsPopup()
        {
            BootDuring(0);
            Wait(0.1f);
            SkinData pumpkin = SkinManager.instance.GetSkin<SkinData>("halloween_pumpkin");
            Assert.IsType<SpecialEventGiftPopup>(PopupView.currentPopup);
            Assert.Equal(("Happy Halloween!", "Equip"), (TextOf("Title"), TextOf("MainButtonText")));
            Assert.True(pumpkin.isUnlocked);
            Assert.Null(Tap("MainButton"));
            Assert.Null(PopupView.currentPopup);
            Assert.Same(pumpkin, SkinManager.instance.GetSelectedSkin(pumpkin.category));

            // Marking today as claimed keeps the daily gift closed. The second boot during the
            // same event then shows no popup, so the event gift comes once.
            PlayerPrefs.SetInt("dailyGift_lastSessionDate", DayId());
            PlayerPrefs.Save();
            Relaunch();
            BootDuring(0);
            Wait(0.1f);
            Assert.Null(PopupView.currentPopup);
        }

        [Fact]
        public void TheCoinPopupShowsTheAmountAndEachFlyingCoinCreditsItsShare()
        {
            Boot();
            int coins = StatsManager.instance.currency, credits = 0;
            // The handler counts display updates of the balance while the coins fly in.
            StatsManager.onDisplayedCurrencyChanged += balance => credits++;
            CurrencyPopup popup = PopupView.GetPopup<CurrencyPopup>();
            popup.SetAmount(400);
            PopupView.QueuePopup(popup);
            Assert.Equal(("400", "Collect"), (TextOf("CurrencyAmount"), TextOf("MainButtonText")));

            Assert.Null(Tap("MainButton"));
            // Tapping Collect does not change the balance at once. After 3 s it is up 400, reached
            // through 150 display updates.
            Assert.Equal(coins, StatsManager.instance.currency);
            Wait(3f);
            Assert.Equal((coins + 400, 150), (StatsManager.instance.currency, credits));
            Assert.Null(PopupView.currentPopup);

            // An auto-claim popup hides its extra button and pays its 20 on its own, with no tap,
            // bringing the total to +420.
            AnimatedCurrencyPopup auto = PopupView.GetPopup<AnimatedCurrencyPopup>();
            auto.SetAmount(20);
            auto.SetAutoClaim(true);
            PopupView.ShowPopup<AnimatedCurrencyPopup>();
            Assert.False(Find<Button>("AdditionalButton").gameObject.activeSelf);
            Wait(3f);
            Assert.Equal(coins + 420, StatsManager.instance.currency);
            Assert.Null(PopupView.currentPopup);
        }

        /// <summary>
        /// Sends a click straight to the button's handler, a different route from Tap.
        /// </summary>
        private static void Press(string button) => Find<Button>(button).OnPointerClick(new PointerEventData(EventSystem.current));

        [Fact]
        public void WithAnUnpaidStoreThePlayerIsNoVipAndTheOfferFailsToBuy()
        {
            // The price string is set so the offer text reads $4.99.
            CodelessIAPStoreListener.Instance.GetProduct(VIPManager.VIP_SUBSCRIPTION_ID).metadata.localizedPriceString = "$4.99";
            Boot();
            Wait(0.1f);
            Assert.False(VIPManager.instance.isVIP);
            Assert.False(AdsManager.instance.IsAdsDisabled());

            Assert.Null(Tap("VIPButton"));
            Assert.IsType<SubscriptionPopup>(PopupView.currentPopup);
            Assert.Equal(("VIP Offer", "Become a VIP for $4.99: no ads, VIP skins and 1000 coins every day."), (TextOf("Title"), TextOf("VIPDescription")));
            var logs = new List<string>();
            Debug.onLog += (text, stack, type) => logs.Add(text);
            // Buying with no store available shows the loading label. One step later the popup
            // closes, the PurchasingUnavailable failure is logged, and the player stays non-VIP.
            Press("StartVIPButton");
            Assert.True(Find<Text>("VIPLoading").gameObject.activeSelf);
            Host.Step();
            Assert.Null(PopupView.currentPopup);
            Assert.Contains("Purchase Failed: . Reason: PurchasingUnavailable", logs);
            Assert.False(VIPManager.instance.isVIP);
        }

        [Fact]
        public void APaidSubscriptionMakesVipWithAdsOffFreeVipSkinsAndDailyCoinsOnce()
        {
            // An owned subscription makes the player VIP at boot: ads off, all VIP skins unlocked,
            // the VIP button hidden, and a 1000-coin popup.
            CodelessIAPStoreListener.Instance.SetOwned(VIPManager.VIP_SUBSCRIPTION_ID);
            bool? vip = null;
            VIPManager.onVIPStatusChanged += v => vip = v;
            Boot();
            Wait(0.1f);
            Assert.True(vip);
            Assert.True(AdsManager.instance.IsAdsDisabled());
            Assert.All(SkinManager.instance.GetSkins("VIP"), s => Assert.True(s.isUnlocked));
            Assert.Equal(0f, Find<SubscriptionButton>().GetComponent<CanvasGroup>().alpha);
            Assert.IsType<FCCurrencyPopup>(PopupView.currentPopup);
            Assert.Equal("1000", TextOf("CurrencyAmount"));
            int coins = StatsManager.instance.currency;
            Assert.Null(Tap("MainButton"));
            Wait(3f);
            Assert.Equal(coins + 1000, StatsManager.instance.currency);

            // Relaunching on the same day keeps VIP but shows no coin popup, so the daily coins
            // come once a day.
            PlayerPrefs.SetInt("dailyGift_lastSessionDate", DayId());
            PlayerPrefs.Save();
            Relaunch();
            Boot();
            Wait(0.1f);
            Assert.True(VIPManager.instance.isVIP);
            Assert.Null(PopupView.currentPopup);
        }

        [Fact]
        public void RestoreShowsLoadingThenTheFailurePopup()
        {
            Boot();
            Assert.Null(Tap("VIPButton"));
            Press("RestoreVIPButton");
            // Right after Restore, the idle label hides and the loading one shows. One step later
            // the failure popup opens and the idle label is back.
            Assert.Equal((false, true), (Find<Text>("RestoreIdle").gameObject.activeSelf, Find<Text>("RestoreLoading").gameObject.activeSelf));
            Host.Step();
            Assert.IsType<SimplePopup>(PopupView.currentPopup);
            Assert.Equal(("Failure", "Restore purchases failed"), (TextOf("Title"), TextOf("Message")));
            Assert.True(Find<Text>("RestoreIdle").gameObject.activeSelf);

            // Restore from the settings screen leaves the settings popup in front.
            Assert.Null(Tap("MainButton"));
            Assert.Null(Tap("SettingsButton"));
            Assert.Null(Tap("RestorePurchaseButton"));
            Assert.IsType<SettingsPopup>(PopupView.currentPopup);
        }

        [Fact]
        public void TheStorePopupShowsLoadingThenTheErrorOrAMessage()
        {
            Boot();
            // The store popup opens on "Please wait..." with no button. ShowErrorPopup and
            // UpdatePopup change its message, and reopening it starts again on the wait text.
            PopupView.ShowPopup<IapPopup>();
            Assert.Equal("Please wait...", TextOf("Message"));
            Assert.False(Find<Button>("MainButton").gameObject.activeSelf);

            PopupView.GetPopup<IapPopup>().ShowErrorPopup();
            Assert.Equal(("The store is not available.", "OK"), (TextOf("Message"), TextOf("MainButtonText")));
            PopupView.GetPopup<IapPopup>().UpdatePopup(IapPopupType.RestoreFailed);
            Assert.Equal("There is nothing to restore.", TextOf("Message"));

            Assert.Null(Tap("MainButton"));
            PopupView.ShowPopup<IapPopup>();
            Assert.Equal("Please wait...", TextOf("Message"));
        }
    }
}

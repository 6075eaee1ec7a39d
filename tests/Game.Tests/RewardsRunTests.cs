/*
 * Drives the start scenes through scripted steps passed to Do and checks what the player sees
 * afterwards. The steps are taps, waits, animation events, contacts, hold and release. The tests
 * cover coin popup payouts, the order of the secret-skin and event gifts, mode-unlock popups,
 * restarting after an in-game close, interstitials after long runs, and the daily gift countdown.
 * Helpers write prefs or event times before a Relaunch or boot, so the next launch reads them.
 * RunAndFall builds on StartRun, adding a swing, a fall and the end screens.
 */
using System;
using System.Collections.Generic;
using TMPro;
using TrickShotStart;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TrickShotStart.Build;

namespace Game.Tests
{
    /// <summary>Rewards, modes and the run as a player meets them (issue 13).</summary>
    public class RewardsRunTests : World
    {
        /// <summary>
        /// Each test keeps its prefs in a file, so prefs saved before Relaunch are read by the next
        /// boot.
        /// </summary>
        public RewardsRunTests() => UsePrefsFile();

        private static string TextOf(string name) => Find<TMP_Text>(name).text;

        /// <summary>
        /// Whole days between a fixed UTC reference moment and now, made positive with Abs. The
        /// tests store it in dailyGift_lastSessionDate, so DayId() - 1 stands for yesterday and
        /// DayId() for today.
        /// </summary>
        private static int DayId() => Mathf.Abs((int)((new DateTime(2000, 1, 1, 9, 0, 0, DateTimeKind.Utc) - DateTime.Now).TotalDays));

        /// <summary>
        /// After the play tap and a short wait, the biker's JumpComplete animation event is fired
        /// by hand, so the run goes on without waiting for the animation to play out.
        /// </summary>
        private static void StartRun() => Do("tap PlayButton", "wait 0.3", "anim Biker CallSendMessage JumpComplete");

        /// <summary>A run of the given seconds on the first bar, a fall, no thanks, then the missions summary back to the start.</summary>
        private static void RunAndFall(string seconds)
        {
            StartRun();
            // The hold/release pair around the wait sets how long the gymnast swings on Bar1. The
            // 2.1 s wait after the fall lets the end screen come up before NoThanksButton is
            // tapped.
            Do("contact Gymnast Bar1", "hold", "wait " + seconds, "release", "contact Gymnast DeathZone", "wait 2.1", "tap NoThanksButton");
        }

        [Fact]
        public void ACoinPopupPaysItsAmountOnceWhenCollectIsTappedBeforeTheAutoClaim()
        {
            Boot();
            Do("wait 2");
            int coins = StatsManager.instance.currency;
            // The 1.05 s wait lets the popup open before Collect is tapped, and the 3 s wait lets
            // its coins land. The balance must rise by exactly 20: one payout, even though the
            // popup could also auto-claim.
            Do("tap VideoCoinsButton", "wait 1.05", "tap MainButton", "wait 3");
            Assert.Equal(coins + 20, StatsManager.instance.currency);
        }

        /// <summary>Boots with the start's Halloween event running now.</summary>
        private static void BootDuringHalloween()
        {
            Scenes.Register();
            SceneManager.LoadNow("Boot");
            ((List<SpecialEvent>)Field(Find<SpecialEventsManager>(), "specialEvents"))[0]
                .Set("_startTime", (UDateTime)DateTime.Now.AddDays(-1)).Set("_endTime", (UDateTime)DateTime.Now.AddDays(1));
            // The first listed event's window is moved to span now after the scene loads but
            // before the views come up, so the start treats Halloween as running.
            UntilViewsAreUp();
            Wait(0.1f);
        }

        private void Day7Tomorrow()
        {
            // Six days already claimed with yesterday as the last session makes the next claim day
            // 7, the secret day.
            PlayerPrefs.SetInt("dailyGift_isFirstSession", 1);
            PlayerPrefs.SetInt("dailyGift_lastSessionDate", DayId() - 1);
            PlayerPrefs.SetInt("dailyGift_dailyRewardStep", 6);
            PlayerPrefs.Save();
            // Prefs are saved first so the relaunched game reads them.
            Relaunch();
        }

        [Fact]
        public void TheSecretSkinAndTheEventGiftEachGiveTheirOwnSkinWhicheverComesFirst()
        {
            BootDuringHalloween();
            Assert.Equal("Happy Halloween!", TextOf("Title"));
            Do("tap MainButton");
            // First order: the Halloween gift is taken on this boot, then day 7 comes on the next
            // boot and still gives the ninja skin with its own popup.
            Day7Tomorrow();
            Boot();
            Do("wait 0.1", "tap MainButton");
            Assert.True(SkinManager.instance.GetSkin<SkinData>("secret_ninja").isUnlocked);
            Assert.Equal("A secret skin!", TextOf("Title"));

            // Second order: prefs are wiped and day 7 is set before the Halloween boot, so the
            // secret popup comes first and the Halloween one follows with the pumpkin skin.
            PlayerPrefs.DeleteAll();
            Day7Tomorrow();
            BootDuringHalloween();
            Do("tap MainButton");
            Assert.Equal("A secret skin!", TextOf("Title"));
            Do("tap MainButton", "wait 0.1");
            Assert.Equal("Happy Halloween!", TextOf("Title"));
            Assert.True(SkinManager.instance.GetSkin<SkinData>("halloween_pumpkin").isUnlocked);
        }

        [Fact]
        public void UnlockingSwingAtClassicsLevelAndTowerWithASocialSkinShowsTheUnlockedPopupOnce()
        {
            Boot();
            // The two debug skips, with a wait between, move progress to the point where Swing
            // unlocks.
            Do("tap DebugSkipButton", "wait 1.1", "tap DebugSkipButton", "wait 0.1");
            Assert.IsType<GameModeUnlockedPopup>(PopupView.currentPopup);
            Assert.Equal("You just unlocked Swing mode!", TextOf("Message"));
            // Unlocking the Facebook skin from the inventory brings the Tower popup. The Instagram
            // skin that follows brings none, so the unlock popup shows only once.
            Do("tap MainButton", "tap FooterInventory", "tap FacebookItem", "wait 2.5");
            Assert.Equal("You just unlocked Tower mode!", TextOf("Message"));
            Do("tap MainButton", "tap InstagramItem", "wait 2.5");
            Assert.Null(PopupView.currentPopup);
        }

        [Fact]
        public void PlayAfterTheInGameCloseStartsANewRun()
        {
            Boot();
            StartRun();
            Do("tap CloseGameButton", "wait 0.1");
            // The close must put the mode id back to Start, and a second StartRun must reach Game
            // with the gymnast active again.
            Assert.Equal((int)UIManager.Screen.Start, MainProcess.instance.currentMode().id);
            StartRun();
            Assert.Equal((int)UIManager.Screen.Game, MainProcess.instance.currentMode().id);
            Assert.True(GameManager.instance.gymnast.gameObject.activeSelf);
        }

        [Fact]
        public void ARunLongerThanTheIntervalEndsInAnInterstitialUnlessAdsAreOff()
        {
            Boot();
            Do("wait 2");
            // A 31 s swing is taken as longer than the interstitial interval.
            RunAndFall("31");
            Assert.True(IronSource.Agent.isAdShowing);
            // The missions summary is claimed to get back to the start before the second run.
            Do("wait 2", "tap ProgressMissionsClaimButton", "wait 1");
            // With purchased_noads set to 1, a run of the same length must end with no ad.
            PlayerPrefs.SetInt("purchased_noads", 1);
            RunAndFall("31");
            Assert.False(IronSource.Agent.isAdShowing);
        }

        [Fact]
        public void BackFromARunTheGiftCountdownTicksWithNoError()
        {
            var errors = new List<string>();
            // Only error-level logs are kept. The listener is removed before the asserts so it
            // does not outlive the test.
            Action<string, string, LogType> listen = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
            Debug.onLog += listen;
            Boot();
            Do("wait 2");
            Assert.Equal("Ready", TextOf("DailyGiftButtonText"));
            StartRun();
            Do("contact Gymnast Bar1", "hold", "release", "tap CloseGameButton", "wait 1");
            // Marking today as the last session makes the gift already claimed, so after 1.1 s the
            // button text turns from Ready into an hh:mm:ss countdown and no error naming
            // DailyGiftButton may have been logged.
            PlayerPrefs.SetInt("dailyGift_lastSessionDate", DayId());
            Do("wait 1.1");
            Debug.onLog -= listen;
            Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf("DailyGiftButtonText"));
            Assert.DoesNotContain(errors, e => e.Contains("DailyGiftButton"));
        }
    }
}

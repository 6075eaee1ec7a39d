using System;
using System.Collections.Generic;
using System.Linq;
using TORDATRA.BrariDex;
using TrickShotStart;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Completion = FCCompletions.CompletionType;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

namespace Game.Tests
{
    /// <summary>
    /// Progression's jobs through the start's scenes: the daily missions, their claim and skip, the
    /// achievements, XP and levels, the save, the notices and badge, the missions screen after a run
    /// and the debug menu; and the checks of gaps #18 to #21.
    /// </summary>
    public class ProgressionTests : World
    {
        private static ProgressionManager Progression => ProgressionManager.instance;
        private static AchievementData[] Today => Progression.GetCachedDailyMissions();
        private static int Coins => StatsManager.instance.currency;
        private static AchievementData Mission(Completion type) => Progression.GetMission(type.ToString());

        /// <summary>The texts so named on screen, in the order their objects were made.</summary>
        private static string[] Texts(string name) => UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();

        private static bool Shown(string name) => Find<Transform>(name).gameObject.activeInHierarchy;

        /// <summary>
        /// A run has ended with a mission moved: the Game mode, then MissionsProgress, as
        /// GameManager.ShowMissionProgressIfNeeded does; the screen's bars fill and its claim button
        /// pops in. The gameplay scene's screen is used, or one made with the start's builder.
        /// </summary>
        private static void MissionsAfterARun()
        {
            MainProcess.instance.SetMode((int)UIManager.Screen.Game);
            MainProcess.instance.SetMode((int)UIManager.Screen.MissionsProgress);
            Wait(1f);
        }

        /// <summary>
        /// After a claim the missions screen moves on (MissionsScreenBase.NextScreen): with nothing
        /// caught in the run, GameManager.Restart reloads the level while the coins fly.
        /// </summary>
        private static void ScreenMovesOn() => Wait(3.3f);

        /// <summary>A day passes, as the debug menu's mission-day button moves it; the next play checks the day.</summary>
        private static void NextDay()
        {
            Assert.Null(Tap("DebugMenuButton"));
            Assert.Null(Tap("DebugMissionDayButton"));
            Assert.Null(Tap("DebugCloseButton"));
            Progression.CheckMissionDay();
        }

        private static void Complete(AchievementData mission) => FCCompletions.Set((Completion)Enum.Parse(typeof(Completion), mission.Name), 999);

        [Fact]
        public void TheFirstDayHasItsOwnSetPlayMovesItAndANewDayKeepsTheUnclaimedAndAvoidsYesterdays()
        {
            Boot();
            Assert.Equal(new[] { "PlayRun", "GrabBar", "GetCoin" }, Today.Select(m => m.Name));
            Assert.True(FCCompletions.Increment(Completion.PlayRun));
            Assert.True(FCCompletions.Increment(Completion.PlayRun));
            Assert.False(FCCompletions.Increment(Completion.Fall));
            FCCompletions.Set(Completion.GetCoin, 99);
            Progression.IncrementMission("GrabBar", 1);
            Assert.Equal(new[] { 2, 1, 5 }, Today.Select(Progression.GetMissionProgression));
            Assert.Equal(new[] { "Play 3 runs", "Grab 20 bars", "Catch 5 coins" }, Texts("MissionObjective"));

            // The set changes at 15:00 local time.
            TimeSpan left = Progression.GetTimeBeforeNextDailyMission();
            DateTime next = DateTime.Now + left;
            Assert.Equal((15, 0), (next.Hour, next.Minute));
            Assert.InRange(left, TimeSpan.Zero, TimeSpan.FromDays(1));

            // The next day avoids the first day's set; on the day after, the unclaimed mission stays
            // with its progress, the claimed one comes back later at its next level.
            foreach (AchievementData mission in Today) Complete(mission);
            Progression.ClaimAllMissions();
            NextDay();
            AchievementData[] second = Today;
            Assert.Empty(second.Select(m => m.Name).Intersect(new[] { "PlayRun", "GrabBar", "GetCoin" }));
            Assert.Equal(1, Progression.GetMissionLevel(Mission(Completion.PlayRun)));
            Progression.IncrementMission(second[1], 1);
            Complete(second[0]);
            Progression.ClaimMission(second[0]);
            NextDay();
            Assert.Same(second[1], Today[1]);
            Assert.Equal(1, Progression.GetMissionProgression(Today[1]));
            Assert.DoesNotContain(second[0], Today);
            Assert.False(Progression.GetMissionClaimed(second[0]));
            Assert.Equal(1, Progression.GetMissionLevel(second[0]));
        }

        /// <summary>Also the check of gap #18: the second day's bonus is paid as shown.</summary>
        [Fact]
        public void TheClaimTakesTheCompletedMissionsWithTheirXpThenTheBonusAndTheCoinsFlyToTheBalance()
        {
            Boot();
            for (int day = 1; day <= 2; day++)
            {
                foreach (AchievementData mission in Today) Complete(mission);
                MissionsAfterARun();
                Assert.True(Shown("ProgressMissionsClaimText"));
                int coins = Coins, xp = Progression.GetXP(), level = Progression.GetLevel();
                int rewards = Texts("FinishMissionReward").Sum(int.Parse);
                int missionsXp = Today.Sum(m => m.Levels[Progression.GetMissionLevel(m)].XPReward);
                Assert.Null(Tap("ProgressMissionsClaimButton"));
                Assert.Equal(xp + missionsXp, Progression.GetXP());
                // A level passed pays its coins at once; the missions' coins fly.
                coins += (Progression.GetLevel() - level) * Progression.Data.CurrencyRewardPerLevel;
                Assert.Equal(coins, Coins);
                ScreenMovesOn();
                Assert.Equal(coins + rewards, Coins);
                Assert.All(Today, m => Assert.True(Progression.GetMissionClaimed(m)));

                // Once all are claimed, the next claim pays the bonus shown under them.
                MissionsAfterARun();
                Assert.Equal("3/3", Texts("ProgressBonusProgress").Single());
                int bonus = int.Parse(Texts("ProgressBonusReward").Single());
                coins = Coins;
                Assert.Null(Tap("ProgressMissionsClaimButton"));
                ScreenMovesOn();
                Assert.Equal(coins + bonus, Coins);
                Assert.True(Progression.GetMissionGlobalClaim());
                MissionsAfterARun();
                Assert.True(Shown("ProgressBonusClaimed"));
                Assert.True(Shown("ProgressMissionsContinueText"));
                NextDay();
                MissionsAfterARun();
            }
        }

        /// <summary>Also the check of gap #21: after a new set, the reminder still comes at the next 15:00.</summary>
        [Fact]
        public void AVideoSkipsAMissionAnotherMovesToTheNextSetAndTheCountdownAndReminderPointAtTheNextSet()
        {
            Boot();
            Assert.Equal(2, Texts("MissionSkipText").Length);
            Assert.Null(Tap("MissionSkipButton"));
            Assert.Equal("0/20", Texts("MissionProgress")[1]);
            Wait(1.1f);
            Assert.Equal("20/20", Texts("MissionProgress")[1]);
            Assert.Single(Texts("MissionSkipText"));

            // The new-missions button is never shown (gaps §5); its listener still asks for a video.
            int day = Progression.GetDailyMissionID();
            Find<Button>("NewMissionsButton").onClick.Invoke();
            Wait(1.1f);
            Assert.Equal(day + 1, Progression.GetDailyMissionID());
            Assert.Equal(Today.Select(m => LocalizationManager.instance.GetLocalizedString(m.Description, Progression.GetMissionObjective(m))), Texts("MissionObjective"));
            // None was claimed, so they all come back.
            Assert.Equal(new[] { "PlayRun", "GrabBar", "GetCoin" }, Today.Select(m => m.Name));

            MissionsAfterARun();
            string[] countdown = Texts("FinishMissionTimeLeft");
            Assert.Equal(3, countdown.Length);
            Assert.Single(countdown.Distinct());
            TimeSpan left = TimeSpan.ParseExact(countdown[0], @"hh\:mm\:ss", null);
            Assert.InRange(ToNextThreePm() - left, TimeSpan.FromSeconds(-1), TimeSpan.FromSeconds(1));
            Find<Text>("FinishMissionTimeLeft").text = "";
            Wait(1.1f);
            Assert.NotEqual("", Texts("FinishMissionTimeLeft")[0]);

            Host.SendToAll("OnApplicationPause", true);
            Notifications.ScheduledNotification reminder = Notifications.scheduled.Single(n => n.title == "New missions!");
            Assert.Equal("Today's missions are ready.", reminder.message);
            Assert.InRange(ToNextThreePm() - reminder.delay, TimeSpan.FromSeconds(-1), TimeSpan.FromSeconds(1));
        }

        /// <summary>The time left before the next 15:00 local, when the missions change.</summary>
        private static TimeSpan ToNextThreePm()
        {
            DateTime now = DateTime.Now;
            return (now.Hour < 15 ? now.Date : now.Date.AddDays(1)).AddHours(15) - now;
        }

        [Fact]
        public void AnAchievementLevelIsPassedOnceWithItsNoticeAndItsClaimedCoinsFlyToTheBalance()
        {
            Boot();
            var passed = new List<(string, int)>();
            ProgressionManager.onAchievementLevelPassed += (achievement, objective) => passed.Add((achievement.Name, objective));
            for (int i = 0; i < 11; i++) FCCompletions.Increment(Completion.PlayRun);
            FCCompletions.Set(Completion.ReachLevel, 5);
            FCCompletions.Set(Completion.ReachLevel, 7);
            Assert.Equal(new[] { ("PlayRun", 10), ("ReachLevel", 5) }, passed);
            // The notices show one after the other: the mission of three runs first.
            Wait(2.1f);
            Assert.Equal("Achievement unlocked!\nPlay 10 runs", Find<Text>("AchievementNoticeText").text);
            Wait(2.1f);
            Assert.Equal("Achievement unlocked!\nReach level 5", Find<Text>("AchievementNoticeText").text);

            Assert.Null(Tap("FooterAchievements"));
            int coins = Coins, xp = Progression.GetXP();
            Assert.Null(Tap("AchievementsClaimButton"));
            Assert.Equal(xp + 50, Progression.GetXP());
            Wait(3f);
            Assert.Equal(coins + 200, Coins);
            Assert.Null(Tap("AchievementsClaimButton"));
            Wait(3f);
            Assert.Equal(coins + 200, Coins);

            // A destroyed notice no longer hears the achievements.
            Text notice = Find<Text>("AchievementNoticeText");
            string shown = notice.text;
            UnityEngine.Object.Destroy(Find<AchievementNotice>().gameObject);
            Host.Step();
            FCCompletions.Set(Completion.ReachLevel, 10);
            Assert.Equal(shown, notice.text);
        }

        [Fact]
        public void XpPassesEachLevelWithItsCoinsAndUnlocksTheLevelsSkinsForFree()
        {
            Boot();
            var levels = new List<int>();
            ProgressionManager.onPlayerLevelUp += levels.Add;
            int coins = Coins;
            Assert.Null(Tap("DebugMenuButton"));
            Assert.Null(Tap("DebugXp1000Button"));
            Assert.Equal(new[] { 2, 3, 4, 5 }, levels);
            Assert.Equal(5, Progression.GetLevel());
            Assert.Equal(coins + 400, Coins);
            Assert.True(SkinManager.instance.GetSkin<SkinData>("HelmetCrown").isUnlocked);
            Assert.True(SkinManager.instance.GetSkin<SkinData>("RiderNinja").isUnlocked);
            Assert.Null(Tap("DebugXp10Button"));
            Assert.Equal(new[] { 2, 3, 4, 5 }, levels);
        }

        [Fact]
        public void ProgressIsKeptInJsonDataAcrossARestartAndTheDebugDeleteClearsIt()
        {
            UsePrefsFile();
            Boot();
            FCCompletions.Increment(Completion.PlayRun);
            FCCompletions.Increment(Completion.PlayRun);
            Host.SendToAll("OnApplicationPause", true);
            Assert.Contains("\"Progression\":2", PlayerPrefs.GetString("JSON_Data"));
            PlayerPrefs.Save();

            Relaunch();
            Boot();
            Assert.Equal("2/3", Texts("MissionProgress")[0]);
            Assert.Equal(2, Progression.GetAchievementProgression(Progression.GetAchievement("PlayRun")));

            // The daily gift's popup, then its coins' popup until they are collected, are on top of the debug button.
            Assert.Null(Tap("MainButton"));
            Assert.Null(Tap("MainButton"));
            Wait(2f);
            Assert.Null(Tap("DebugMenuButton"));
            Assert.Null(Tap("DebugDeleteSaveButton"));
            Assert.True(Host.quitRequested);
            Relaunch();
            Boot();
            Assert.All(Texts("MissionProgress"), t => Assert.StartsWith("0/", t));
            Assert.Equal(0, Progression.GetAchievementProgression(Progression.GetAchievement("PlayRun")));
        }

        [Fact]
        public void TheMissionNoticeShowsWhenAMissionIsCompletedAndTheBadgeWhileSomethingIsClaimable()
        {
            Boot();
            Assert.False(Shown("MissionBadgeIcon"));
            for (int i = 0; i < 4; i++) FCCompletions.Increment(Completion.GetCoin);
            Assert.NotEqual("Mission passed!\nCatch 5 coins", Find<Text>("MissionNoticeText").text);
            Assert.False(Shown("MissionBadgeIcon"));
            FCCompletions.Increment(Completion.GetCoin);
            Assert.Equal("Mission passed!\nCatch 5 coins", Find<Text>("MissionNoticeText").text);
            Assert.True(Find<Animator>("MissionNotice").GetBool("Show"));
            Assert.True(Shown("MissionBadgeIcon"));
            Wait(2.1f);
            Assert.False(Find<Animator>("MissionNotice").GetBool("Show"));

            MissionsAfterARun();
            Assert.Null(Tap("ProgressMissionsClaimButton"));
            MainProcess.instance.SetMode(0);
            Host.Step();
            Assert.False(Shown("MissionBadgeIcon"));
        }

        [Fact]
        public void ADestroyedMissionNoticeNoLongerHearsTheMissions()
        {
            Boot();
            Text text = Find<Text>("MissionNoticeText");
            UnityEngine.Object.Destroy(Find<MissionNotice>().gameObject);
            Host.Step();
            for (int i = 0; i < 5; i++) FCCompletions.Increment(Completion.GetCoin);
            Assert.NotEqual("Mission passed!\nCatch 5 coins", text.text);
        }

        [Fact]
        public void TheMissionsAfterARunFillUpToTheirClampedProgressThenShowTheirChecks()
        {
            Boot();
            Progression.IncrementMission("GrabBar", 25);
            FCCompletions.Increment(Completion.GetCoin);
            MissionsAfterARun();
            Assert.Equal(new[] { "Play 3 runs", "Grab 20 bars", "Catch 5 coins" }, Texts("FinishMissionObjective"));
            Assert.Equal(new[] { "50", "50", "50" }, Texts("FinishMissionReward"));
            Image[] fills = UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.name == "FinishMissionFill").ToArray();
            Assert.Equal(new[] { 0f, 1f, 0.2f }, fills.Select(f => (float)Math.Round(f.fillAmount, 3)));
            Transform[] done = UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.name == "FinishMissionDone").ToArray();
            Assert.Equal(new[] { false, true, false }, done.Select(t => t.gameObject.activeSelf));
            Assert.All(UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.name == "FinishMissionOpen"), t => Assert.True(t.gameObject.activeSelf));

            // Shown again, the bars fill from where they stand and the checks wait for them.
            FCCompletions.Increment(Completion.PlayRun);
            for (int i = 0; i < 4; i++) FCCompletions.Increment(Completion.GetCoin);
            MainProcess.instance.SetMode((int)UIManager.Screen.Game);
            MainProcess.instance.SetMode((int)UIManager.Screen.MissionsProgress);
            Wait(0.2f);
            Assert.InRange(fills[2].fillAmount, 0.21f, 0.99f);
            Assert.False(done[2].gameObject.activeSelf);
            Wait(0.5f);
            Assert.Equal(1f, fills[2].fillAmount);
            Assert.True(done[2].gameObject.activeSelf);
        }

        [Fact]
        public void TheDebugMenuOpensAndEachOfItsButtonsDoesItsJob()
        {
            UsePrefsFile();
            Boot();
            Assert.Equal("no button DebugCoinsButton to tap", Tap("DebugCoinsButton"));
            Assert.Null(Tap("DebugMenuButton"));

            var log = new List<string>();
            Action<string, string, LogType> listen = (text, trace, type) => log.Add(text);
            Debug.onLog += listen;
            Assert.Null(Tap("DebugIntegrationButton"));
            Debug.onLog -= listen;
            Assert.Contains(log, l => l.StartsWith("IronSource: integration validated"));

            Assert.Null(Tap("DebugUnlockSkinsButton"));
            Assert.All((SkinData[])Field(SkinManager.instance, "_usedSkins"), s => Assert.True(SkinManager.IsSkinUnlockedInSave(s)));
            Assert.Null(Tap("MainButton"));
            int coins = Coins;
            Assert.Null(Tap("DebugCoinsButton"));
            Assert.Equal(coins + 999999, Coins);
            int day = Progression.GetDailyMissionID();
            Assert.Null(Tap("DebugMissionDayButton"));
            Assert.Equal(day + 1, Progression.GetDailyMissionID());
            int[] before = Progression.GetAchievements().Select(Progression.GetAchievementProgression).ToArray();
            Assert.Null(Tap("DebugAchievementsButton"));
            Assert.Equal(before.Select(p => p + 999999), Progression.GetAchievements().Select(Progression.GetAchievementProgression));
            Assert.Null(Tap("DebugSubscriptionButton"));
            Assert.Equal(DateTime.Today.AddDays(-1), DateTime.Parse(PlayerPrefs.GetString("lastDailyReward")));
            Assert.Null(Tap("DebugNotificationDelayButton"));
            Assert.Equal(10, NotificationManager.instance.debugNotificationDelay);
            Host.SendToAll("OnApplicationPause", true);
            Assert.NotEmpty(Notifications.scheduled);
            Assert.Null(Tap("DebugCancelNotificationsButton"));
            Assert.Empty(Notifications.scheduled);

            Assert.Null(Tap("DebugCloseButton"));
            Assert.Equal("no button DebugCoinsButton to tap", Tap("DebugCoinsButton"));
        }

        /// <summary>Gap #19: a start whose progression cannot initialise leaves the save as it was.</summary>
        [Fact]
        public void AFailedInitialisationDoesNotOverwriteTheSave()
        {
            UsePrefsFile();
            Boot();
            FCCompletions.Increment(Completion.PlayRun);
            Host.SendToAll("OnApplicationPause", true);
            PlayerPrefs.Save();

            // A build whose data holds fewer missions than a day needs.
            Relaunch();
            Scenes.Register();
            Host.Build(() =>
            {
                Scenes.Boot();
                UnityEngine.Object.FindObjectOfType<ProgressionManager>(true).MissionsPerDay = 10;
            });
            Host.Step();
            Assert.False(Progression.IsInitialized);
            Host.SendToAll("OnApplicationPause", true);
            PlayerPrefs.Save();

            Relaunch();
            Boot();
            Assert.Equal(1, Progression.GetMissionProgression(Mission(Completion.PlayRun)));
        }

        /// <summary>
        /// Gap #20, a day that ended while the game was closed: it is closed from the seeds it was
        /// drawn with, so its claimed missions come back at their next level and are not drawn again
        /// the next day, and its unclaimed ones stay with their progress.
        /// </summary>
        [Fact]
        public void EachDayEndedWhileTheGameWasClosedIsClosedFromItsOwnSeeds()
        {
            UsePrefsFile();
            Boot();
            // The first day's set is claimed, so that the days walked through are drawn ones.
            foreach (AchievementData mission in Today) Complete(mission);
            Progression.ClaimAllMissions();
            Progression.IncrementMissionDayOffset();
            Progression.CheckMissionDay();
            for (int day = 0; day < 30; day++)
            {
                AchievementData[] yesterday = Today;
                int level = Progression.GetMissionLevel(yesterday[0]);
                Complete(yesterday[0]);
                Progression.ClaimMission(yesterday[0]);
                Progression.IncrementMission(yesterday[2], 1);
                int progress = Progression.GetMissionProgression(yesterday[2]);
                Progression.IncrementMissionDayOffset();
                Host.SendToAll("OnApplicationPause", true);
                PlayerPrefs.Save();

                Relaunch();
                Boot();
                AchievementData sameFirst = Progression.GetMission(yesterday[0].Name), sameLast = Progression.GetMission(yesterday[2].Name);
                Assert.False(Progression.GetMissionClaimed(sameFirst));
                Assert.Equal((level + 1) % sameFirst.Levels.Length, Progression.GetMissionLevel(sameFirst));
                Assert.NotSame(sameFirst, Today[0]);
                Assert.Same(sameLast, Today[2]);
                Assert.Equal(progress, Progression.GetMissionProgression(sameLast));
            }
        }

        /// <summary>
        /// Gap #20, a day that ends while playing, with five missions enabled: the new day is drawn
        /// against yesterday's set as it was, so it keeps the unclaimed missions and does not draw the
        /// claimed ones again where others remain.
        /// </summary>
        [Fact]
        public void WithFiveMissionsEnabledEachNewDayKeepsTheUnclaimedAndAvoidsYesterdays()
        {
            Boot();
            foreach (string name in new[] { "Fall", "HitBox", "PerformPerfect", "UnlockCharacter" }) Progression.SetMissionEnable(name, false);
            // The first day's set is claimed, so that the days walked through are drawn ones.
            foreach (AchievementData mission in Today) Complete(mission);
            Progression.ClaimAllMissions();
            Progression.IncrementMissionDayOffset();
            Progression.CheckMissionDay();
            for (int day = 0; day < 20; day++)
            {
                AchievementData[] yesterday = Today;
                var claimed = new bool[3];
                for (int i = 0; i < 3; i++)
                {
                    if ((day + i) % 3 == 0) continue;
                    Complete(yesterday[i]);
                    claimed[i] = Progression.ClaimMission(yesterday[i]);
                }
                Wait(2.5f);
                Progression.IncrementMissionDayOffset();
                Progression.CheckMissionDay();
                for (int i = 0; i < 3; i++)
                {
                    if (!claimed[i]) Assert.Same(yesterday[i], Today[i]);
                    // With five enabled and three a day, the last slot may repeat one.
                    else if (i < 2) Assert.DoesNotContain(Today[i], yesterday);
                }
            }
        }
    }
}

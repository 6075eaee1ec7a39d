using System;
using System.Collections.Generic;
using System.Linq;
using TrickShotStart;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The daily missions as a player meets them (issue 12): the Missions page's own claim and
    /// countdown, the summary after a run only when a mission moved, the day after the first day,
    /// and a new player after the debug menu's delete save.
    /// </summary>
    public class MissionsTests : World
    {
        private static ProgressionManager Progression => ProgressionManager.instance;
        private static int Coins => StatsManager.instance.currency;

        /// <summary>The texts so named on screen, in the order their objects were made.</summary>
        private static string[] Texts(string name) => UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();

        /// <summary>A video completes "Grab 20 bars"; the Missions tab opens the page.</summary>
        private static void SkipGrabBarsThenOpenTheMissionsPage() => Do("tap MissionSkipButton", "wait 1.5", "tap FooterMissions");

        [Fact]
        public void AMissionCompletedIsClaimedFromTheMissionsPageWhichShowsTheCountdown()
        {
            Boot();
            SkipGrabBarsThenOpenTheMissionsPage();
            Assert.All(Texts("MissionTimeLeft"), t => Assert.Matches(@"^\d\d:\d\d:\d\d$", t));
            int coins = Coins, xp = Progression.GetXP();
            Do("tap MissionsClaimButton");
            Assert.Equal((coins, xp + 10), (Coins, Progression.GetXP()));
            Do("wait 3");
            Assert.Equal(coins + 50, Coins);
            Assert.Equal("Claimed", Texts("MissionClaimedText").Single());
        }

        /// <summary>Each run counts "Play 3 runs" until it is complete; the fourth moves nothing.</summary>
        [Fact]
        public void OnlyARunThatMovesAMissionEndsOnTheMissionsSummary()
        {
            Boot();
            var errors = new List<string>();
            Action<string, string, LogType> listen = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
            Debug.onLog += listen;
            for (int run = 1; run <= 4; run++)
            {
                Do("tap PlayButton", "wait 0.3", "anim Biker CallSendMessage JumpComplete", "contact Gymnast DeathZone", "wait 2.1", "tap NoThanksButton");
                Assert.Equal(run < 4, MainProcess.instance.currentMode().id == (int)UIManager.Screen.MissionsProgress);
                if (run < 4) Do("tap ProgressMissionsClaimButton", "wait 3");
            }
            Debug.onLog -= listen;
            // The Missions page's hidden list is no longer focused by the summary.
            Assert.Empty(errors);
        }

        [Fact]
        public void TheDayAfterTheFirstKeepsItsUnclaimedMissionsAndItsSetAfterARestart()
        {
            UsePrefsFile();
            Boot();
            SkipGrabBarsThenOpenTheMissionsPage();
            Do("tap MissionsClaimButton", "wait 3", "tap DebugMenuButton", "tap DebugMissionDayButton", "tap DebugCloseButton", "wait 1.1");
            string[] day2 = Texts("MissionObjective");
            Assert.Equal(("Play 3 runs", "Catch 5 coins"), (day2[0], day2[2]));
            Assert.DoesNotContain("Grab 20 bars", day2);
            Assert.Equal(3, day2.Distinct().Count());

            Host.SendToAll("OnApplicationPause", true);
            PlayerPrefs.Save();
            Relaunch();
            Boot();
            Assert.Equal(day2, Texts("MissionObjective"));
        }

        [Fact]
        public void DeleteSaveQuitsAndTheNextLaunchIsANewPlayer()
        {
            UsePrefsFile();
            Boot();
            SkipGrabBarsThenOpenTheMissionsPage();
            Do("tap MissionsClaimButton", "wait 3", "tap DebugMenuButton", "tap DebugDeleteSaveButton");
            Assert.True(Host.quitRequested);
            Assert.Empty(Host.exceptions);

            Relaunch();
            Boot();
            Assert.Equal((380, 0), (Coins, Progression.GetXP()));
            Assert.Equal(new[] { "Play 3 runs", "Grab 20 bars", "Catch 5 coins" }, Texts("MissionObjective"));
            Assert.All(Texts("MissionProgress"), t => Assert.StartsWith("0/", t));
        }
    }
}

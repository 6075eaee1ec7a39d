/*
 * Drives the booted start scenes through a whole TrickShot run with scripted taps, waits, contacts
 * and animation events, then checks screens, texts, timers, saved preferences, currency and
 * events. StartRun and GrabThenFall are the shared opening moves, so most tests begin with Boot
 * then StartRun and build on the state they leave. Mode reads the current mode's id, which the
 * tests compare against UIManager.Screen values to tell which screen is showing. Tests that need a
 * setting (control mode, slow motion preference) write it before Boot so the booted game starts
 * with it.
 */
using System.Linq;
using Cinemachine;
using GameAnalyticsSDK;
using TrickShot;
using TrickShotStart;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TrickShotStart.Build;

namespace Game.Tests
{
    /// <summary>The TrickShot run in the start's scenes: intro, play, death and revive, the screens after it, settings, HUD and debug.</summary>
    public class RunTests : World
    {
        /// <summary>
        /// Holds the current mode's id; every screen check casts a UIManager.Screen value to int
        /// and compares it with this.
        /// </summary>
        private static int Mode => MainProcess.instance.currentMode().id;

        private static string TextOf(string name) => Find<Text>(name).text;

        /// <summary>The play button, then the jump's clip ends: the gymnast is in the level.</summary>
        private static void StartRun()
        {
            // The 0.3 second wait lets the intro reach its jump; the JumpComplete animation event
            // then stands in for the clip's end, which is what puts the gymnast into the level.
            Do("tap PlayButton", "wait 0.3", "anim Biker CallSendMessage JumpComplete");
        }

        /// <summary>The gymnast grabs the first bar, then falls.</summary>
        private static void GrabThenFall()
        {
            // Bar1 is grabbed by hold and left by release, so a bar has been held before the
            // DeathZone contact; this matters because a fall before any grab offers only the skip.
            Do("contact Gymnast Bar1", "hold", "release", "contact Gymnast DeathZone");
        }

        [Fact]
        public void ThePlayButtonLaunchesTheIntroWhoseJumpEndsInTheRun()
        {
            Boot();
            AudioSource sfx = Find<AudioSource>("Sfx1");
            Assert.Equal(((int)UIManager.Screen.Start, true), (Mode, Find<StartScreen>().gameObject.activeSelf));
            Assert.Equal("moto_loop", sfx.played.Last().name);
            int runs = 0;
            UIManager.instance.OnRunStarted += () => runs++;
            Assert.Equal(-1f, AdsManager.instance.interstitialTimer);

            // These tests treat a null result from Tap as an accepted tap and a non-null one as a
            // refused tap.
            Assert.Null(Tap("PlayButton"));
            Assert.Equal((1, "moto_end"), (runs, sfx.played.Last().name));
            // The interstitial timer starts at -1 before the first run and is 30 right after play,
            // so pressing play is what arms it.
            Assert.Equal(30f, AdsManager.instance.interstitialTimer, 0);
            Wait(0.3f);
            Assert.Equal(-32.6f, Find<Transform>("Building").localPosition.x, 3);
            Assert.True(Find<Animator>("Biker").IsTriggerSet("Jump"));
            Do("anim Biker CallSendMessage Explode");
            Assert.True(Find<ParticleSystem>("Explosion").isPlaying);
            // Without this event the run never starts: the mode stays on the intro and the gymnast
            // stays hidden.
            Do("anim Biker CallSendMessage JumpComplete");

            Assert.Equal((int)UIManager.Screen.Game, Mode);
            Gymnast gymnast = GameManager.instance.gymnast;
            Assert.True(gymnast.gameObject.activeSelf);
            // The gymnast is placed on the biker's trunk bone, so the run begins where the jump
            // left the rider.
            Assert.Equal(Find<Transform>("Biker").Find("Man1_LowTrunk").position, gymnast.transform.position);
            Assert.False(Find<Animator>("Biker").gameObject.activeSelf);
            Assert.Equal("TAP & HOLD TO GRAB", TextOf("GrabInstruction"));
            Assert.Equal(15f, Find<CinemachineVirtualCamera>("IntroCamera").GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_FrequencyGain);
        }

        [Fact]
        public void HoldGrabsTheBarInReachAndReleaseJumpsWhileTheGroupsOtherBarIsOff()
        {
            Boot();
            StartRun();
            Gymnast gymnast = GameManager.instance.gymnast;
            HingeJoint2D grip = gymnast.GetComponent<HingeJoint2D>();
            Do("contact Gymnast Bar3", "hold");
            Assert.True(grip.enabled);
            Assert.False(Find<Text>("GrabInstruction").gameObject.activeSelf);
            Assert.Equal(1.1f, Time.timeScale);
            // While Bar3 is held, its group's other bar has no enabled collider, so the contact is
            // refused with this message instead of grabbing.
            Assert.Equal("no enabled collider on Bar4", Player.Do("contact Gymnast Bar4"));

            Do("release");
            Assert.False(grip.enabled);
            // Releasing launches the gymnast at a speed of 12, and only after release does Bar4
            // accept a grab again.
            Assert.Equal(12f, gymnast.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
            Do("contact Gymnast Bar4", "hold");
            Assert.True(grip.enabled);
        }

        [Fact]
        public void InTapToJumpABarReachedIsGrabbedAndAPressJumps()
        {
            // Set before Boot so the booted game reads TapToJump; in this mode a contact alone
            // grabs, the grab instruction is empty, and a press lets go.
            Gymnast.controlMode = Gymnast.ControlMode.TapToJump;
            Boot();
            StartRun();
            HingeJoint2D grip = GameManager.instance.gymnast.GetComponent<HingeJoint2D>();
            Assert.Equal("", TextOf("GrabInstruction"));
            Do("contact Gymnast Bar1");
            Assert.True(grip.enabled);
            Do("hold");
            Assert.False(grip.enabled);
        }

        [Fact]
        public void CoinsAreCountedAPerfectFinishCountsItsBonusAndTheNextLevelIsKeptForTheMode()
        {
            Boot();
            StartRun();
            int caught = 0, reached = -1;
            string bonus = null;
            GameManager.instance.OnCoinCaught += () => caught++;
            BonusManager.instance.OnBonusTriggered += b => bonus = b;
            LevelGenerator.OnLevelReached += level => reached = level;
            // A coin counts when any body part reaches it, the head here as well as the gymnast,
            // so both contacts add to the count.
            Do("contact Man1_Head Coin1", "contact Gymnast Coin2");
            Assert.Equal((2, 2), (caught, GameManager.instance.nbCoinsCaught));
            // A caught coin is gone from the scene, so finding it by name gives null.
            Assert.Null(GameObject.Find("Coin1"));
            Do("contact Gymnast FinishLine");

            Assert.Equal(("PERFECT", 1, 1), (bonus, GameManager.instance.nbBonus, reached));
            Assert.True(GameManager.instance.finished);
            // Finishing level 0 of the classic mode stores 1 as the mode's current level.
            Assert.Equal(1, PlayerPrefs.GetInt("ClassicCurrentLevel"));
            // The run moved the day's missions: their summary's continue leads to the success screen.
            Do("tap ProgressMissionsClaimButton");
            Assert.Equal((int)UIManager.Screen.Success, Mode);
            Wait(2f);
            Assert.Equal("3", TextOf("SuccessRewardTotal"));
        }

        [Fact]
        public void AFallOffersAContinueBehindAVideoThatPutsTheGymnastBackOnItsBar()
        {
            Boot();
            StartRun();
            int deaths = 0;
            GameManager.instance.OnDie += () => deaths++;
            GrabThenFall();
            Assert.Equal(((int)UIManager.Screen.Revive, 1), (Mode, deaths));
            Assert.Contains(TextOf("ReviveTitle"), new[] { "SO CLOSE!", "ALMOST!" });
            Assert.Equal("CONTINUE", TextOf("ContinueText"));
            Wait(1f);
            Assert.False(Find<Button>("NoThanksButton").gameObject.activeSelf);
            // One second into the continue offer the timer is about a fifth spent, and the
            // no-thanks button stays hidden until about two seconds have passed.
            Assert.InRange(Find<Image>("ContinueTimer").fillAmount, 0.15f, 0.25f);
            Wait(1.1f);
            Assert.True(Find<Button>("NoThanksButton").gameObject.activeSelf);

            Assert.Null(Tap("ContinueButton"));
            Assert.Contains("design SelectRewarded:Revive:available 0", GameAnalytics.events);
            Wait(1.1f);
            Assert.Equal((int)UIManager.Screen.Game, Mode);
            Assert.True(GameManager.instance.gymnast.GetComponent<HingeJoint2D>().enabled);
            // The revive puts the gymnast back on Bar1 with its grip enabled, not at the spot
            // where it fell.
            Assert.Equal(Find<Transform>("Bar1").position, GameManager.instance.gymnast.transform.position);
        }

        [Fact]
        public void TheFourthFallOffersASkipThatPassesTheLevel()
        {
            Boot();
            StartRun();
            // Three falls, each followed by a continue; the continue text is checked on every
            // pass.
            for (int i = 0; i < 3; i++)
            {
                GrabThenFall();
                Assert.Equal("CONTINUE", TextOf("ContinueText"));
                Do("tap ContinueButton", "wait 1.1");
            }
            // The revive leaves the gymnast on its bar, so a DeathZone contact alone makes the
            // fourth fall.
            Do("contact Gymnast DeathZone");
            Assert.Equal("SKIP", TextOf("ContinueText"));
            Do("tap ContinueButton", "wait 1.1");
            // The skip passes the level, stores 1, returns to the start screen and builds Level2.
            Assert.Equal((1, (int)UIManager.Screen.Start), (PlayerPrefs.GetInt("ClassicCurrentLevel"), Mode));
            Assert.NotNull(GameObject.Find("Level2(Clone)"));
        }

        [Fact]
        public void AFallBeforeAnyGrabOffersOnlyTheSkip()
        {
            Boot();
            StartRun();
            Do("contact Gymnast DeathZone");
            Assert.Equal("SKIP", TextOf("ContinueText"));
        }

        [Fact]
        public void NoThanksShowsTheRewardWhoseClaimPaysTheCoinsOnceThenRestartsTheLevel()
        {
            Boot();
            StartRun();
            int coins = StatsManager.instance.currency, ended = 0;
            GameManager manager = GameManager.instance;
            ProgressionManager.onGameEnded += () => ended++;
            Do("contact Gymnast Coin1", "contact Gymnast Coin2");
            GrabThenFall();
            // The 2.1 second wait is needed because no-thanks only shows after about two seconds.
            Do("wait 2.1", "tap NoThanksButton");
            Assert.Equal(((int)UIManager.Screen.MissionsProgress, 1), (Mode, ended));
            Do("tap ProgressMissionsClaimButton");
            Assert.Equal((int)UIManager.Screen.Dead, Mode);
            Wait(2f);
            Assert.Equal(("2", "CLAIM"), (TextOf("RewardTotal"), TextOf("ClaimText")));
            Assert.Matches("^CLAIM x[248]$", TextOf("ClaimXText"));

            Assert.Null(Tap("ClaimButton"));
            // After the plain claim is accepted, the multiplied claim is refused, so the coins are
            // paid once.
            Assert.NotNull(Tap("ClaimXButton"));
            Wait(3f);
            // Two coins were caught and the plain claim pays them as they are: coins + 2.
            Assert.Equal(coins + 2, StatsManager.instance.currency);
            // A new GameManager instance means the level has restarted.
            Assert.NotSame(manager, GameManager.instance);
            Assert.Equal((int)UIManager.Screen.Start, Mode);
            Wait(3f);
            // Three more seconds change nothing, which shows no later payout arrives.
            Assert.Equal(coins + 2, StatsManager.instance.currency);
        }

        [Fact]
        public void TheMultipliedClaimPaysTheTotalTimesItsMultiplierAfterAVideo()
        {
            Boot();
            StartRun();
            int coins = StatsManager.instance.currency;
            Do("contact Gymnast Coin1");
            GrabThenFall();
            Do("wait 2.1", "tap NoThanksButton", "tap ProgressMissionsClaimButton", "wait 2");
            // The label reads like "CLAIM x4"; taking the text after "CLAIM x" gives 4, and with
            // one caught coin the payout is 1 × 4.
            int multiplier = int.Parse(TextOf("ClaimXText").Substring("CLAIM x".Length));
            Do("tap ClaimXButton", "wait 4");
            Assert.Equal(coins + multiplier, StatsManager.instance.currency);
        }

        [Fact]
        public void NothingCaughtAndNoThanksRestartsAtOnce()
        {
            Boot();
            StartRun();
            GameManager manager = GameManager.instance;
            GrabThenFall();
            // With no coins caught the restart comes after only 0.1 seconds, while the test that
            // pays coins waits 3.
            Do("wait 2.1", "tap NoThanksButton", "tap ProgressMissionsClaimButton", "wait 0.1");
            Assert.NotSame(manager, GameManager.instance);
        }

        [Fact]
        public void TheSettingsSetTheControlModeAndSlowMotionWhichTheIntroFollows()
        {
            // The preference is written before Boot so slow motion is active in this session.
            PlayerPrefs.SetInt("SlowMotionABTestValue", 1);
            Boot();
            Do("tap SettingsButton", "tap ControlModeToggle");
            Assert.Equal(Gymnast.ControlMode.TapToJump, Gymnast.controlMode);
            Do("tap ControlModeButton");
            // Tapping the button switches the mode back and rewrites its label.
            Assert.Equal((Gymnast.ControlMode.ReleaseToJump, "Controls: hold to grab"), (Gymnast.controlMode, TextOf("ControlModeButtonText")));

            Do("tap SlowMotionButton");
            Assert.Equal((0, "Slow motion: off"), (PlayerPrefs.GetInt("SlowMotionEnabled"), TextOf("SlowMotionButtonText")));
            // One analytics event is logged for the switch.
            Assert.Single(GameAnalytics.events, e => e.StartsWith("design SlowMotionEnabled"));
            Do("tap MainButton");
            StartRun();
            // With slow motion off, the run starts at normal speed.
            Assert.Equal(1f, Time.timeScale);
            Do("tap DebugSkipButton", "wait 0.1", "tap SettingsButton", "tap SlowMotionButton", "tap MainButton");
            StartRun();
            // With slow motion back on, the intro runs at about 0.4, and four seconds later the
            // scale is 0.5.
            Assert.Equal(0.4f, Time.timeScale, 1);
            Wait(4f);
            Assert.Equal(0.5f, Time.timeScale, 3);
        }

        [Fact]
        public void TheInGameViewOpensWithTheRunPaysTenCoinsOnceAndClosesToTheHomePage()
        {
            Boot();
            int coins = StatsManager.instance.currency;
            StartRun();
            Assert.True(Find<TSInGameView>().isOpen);
            // The add-cash button pays 10 coins, and the coins show up after the three second
            // wait.
            Do("tap AddCashButton", "wait 3");
            Assert.Equal(coins + 10, StatsManager.instance.currency);

            bool over = false;
            TSGameMode.onGameOver += best => over = true;
            // Closing raises game over, shuts the in-game view and brings back the start screen
            // with the home page focused.
            Do("tap CloseGameButton", "wait 0.1");
            Assert.True(over);
            Assert.False(Find<TSInGameView>().isOpen);
            Assert.Equal((int)UIManager.Screen.Start, Mode);
            Assert.IsType<TSHomePage>(FCStartPageManager.instance.focusedPage);
        }

        [Fact]
        public void ACoinViewMadeAgainPaysTheCoinsOnceAfterTheOldOneIsDestroyed()
        {
            Boot();
            FCCurrencyView flights = Find<FCCurrencyView>("CoinFlights");
            // Unity destroys the original only at the end of the frame, so for that frame both
            // views exist; the payout must still be 10, not 20.
            Object.Instantiate(flights, flights.transform.parent);
            Object.Destroy(flights.gameObject);
            int coins = StatsManager.instance.currency;
            StartRun();
            Do("tap AddCashButton", "wait 3");
            Assert.Equal(coins + 10, StatsManager.instance.currency);
        }

        [Fact]
        public void TheRoundPlaysPausesContinuesAndEndsSavingReportingAndCountingItsScore()
        {
            Boot();
            Wait(2f);
            // A score set before the run is reset to 0 when the run starts.
            StatsManager.instance.SetScore(3);
            string seen = "";
            TSGameMode.onPlay += () => seen += "play;";
            TSGameMode.onPause += () => seen += "pause;";
            TSGameMode.onContinue += () => seen += "continue;";
            TSGameMode.onGameOver += best => seen += "over " + best + ";";
            TSGameMode mode = MainProcess.instance.GetMode<TSGameMode>();
            mode.Set("_showBannerAtFirstGameOver", true);
            StartRun();
            Assert.Equal(0, StatsManager.instance.currentScore);
            float scale = Time.timeScale;
            mode.Pause();
            // Pausing sets the time scale to 0; continuing brings back the scale read before the
            // pause.
            Assert.Equal((0f, true), (Time.timeScale, mode.isPaused));
            mode.Continue();
            Assert.Equal(scale, Time.timeScale);

            StatsManager.instance.SetScore(7);
            GrabThenFall();
            // The banner is hidden first, so its display afterwards can only come from the game
            // over.
            IronSource.Agent.hideBanner();
            Do("wait 2.1", "tap NoThanksButton");
            // The events fire in this order, and game over passes True with a score of 7 where the
            // best before was 3.
            Assert.Equal("play;pause;continue;over True;", seen);
            Assert.Equal((7, 1), (PlayerPrefs.GetInt("bestScore"), PlayerPrefs.GetInt("GameOver")));
            Assert.Contains(Social.reportedScores, score => score.Value == 7);
            Assert.True(IronSource.Agent.isBannerDisplayed);
        }

        [Fact]
        public void TheSaveMeOfferCountsDownThenEndsTheRound()
        {
            Boot();
            Wait(2f);
            GameOverManager manager = GameOverManager.instance;
            bool prompted = false, saved = false, over = false;
            GameOverManager.onSaveMePrompted += () => prompted = true;
            Assert.True(manager.ShouldSaveMe(() => true));
            manager.StartSaveMeTimer(() => saved = true, () => over = true);
            Assert.True(prompted && manager.isDisplayingSaveMe);
            Wait(1f);
            // About 1.5 seconds remain after 1, so the offer lasts about 2.5 seconds; 1.6 more
            // seconds takes it past the end.
            Assert.InRange(manager.remainingSaveMeTime, 1.4f, 1.6f);
            Wait(1.6f);
            Assert.Equal((false, true, false), (saved, over, manager.isDisplayingSaveMe));
            Assert.False(manager.ShouldSaveMe(() => true));
        }

        [Fact]
        public void ASaveMeWhoseVideoCannotStartEndsTheRoundWhenTheOfferRunsOut()
        {
            Boot();
            Wait(2f);
            GameOverManager manager = GameOverManager.instance;
            bool over = false;
            // No save callback is given; with no rewarded video available, UseSaveMe cannot start
            // one, so the offer runs out and ends the round.
            manager.StartSaveMeTimer(null, () => over = true);
            IronSource.Agent.rewardedVideoAvailable = false;
            manager.UseSaveMe();
            Wait(3f);
            Assert.True(over && !manager.isDisplayingSaveMe);
        }

        [Fact]
        public void DebugSkipPassesTheLevelGreenScreenPaintsTheBackgroundAndResetDeletesTheSave()
        {
            Boot();
            bool skipped = false;
            UIManager.instance.OnDebugSkip += () => skipped = true;
            // The skip raises OnDebugSkip and, after the wait, Level2 is built.
            Do("tap DebugSkipButton", "wait 1.1");
            Assert.True(skipped);
            Assert.NotNull(GameObject.Find("Level2(Clone)"));

            Do("tap DebugGreenScreenButton");
            // Green screen removes the background container and paints the gradient image green.
            Assert.Null(GameObject.Find("BackgroundContainer"));
            Assert.Equal(Color.green, Find<Image>("BGGradientImage").color);

            Do("tap DebugResetButton", "wait 0.1");
            Assert.False(PlayerPrefs.HasKey("ClassicCurrentLevel"));
            // The reset deletes the saved level, and Level1 is built again.
            Assert.NotNull(GameObject.Find("Level1(Clone)"));
        }
    }
}

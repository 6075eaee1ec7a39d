/*
 * Each test boots the game, drives it with scripted Do steps (waits, taps, animation events,
 * physics contacts and debug GUI buttons), then taps something that would change state if reached.
 * Tap is asserted non-null exactly where the tap should be blocked. The test then checks that the
 * state it would change (current popup, currency, mute, mode, footer) stayed as it was.
 */
using TORDATRA.BrariDex;
using TrickShotStart;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the player's input reaches: only what is on top, not the start screen during a run, the debug overlays.</summary>
    public class InputTests : World
    {
        [Fact]
        public void WhileAPopupIsCurrentOnlyItsButtonsAreReached()
        {
            Boot();
            Do("wait 2", "tap GachaButton");
            Assert.NotNull(Tap("BackButton"));
            Assert.IsType<FCGachaPopup>(PopupView.currentPopup);
            // After the wait, a tap on MainButton clears the popup, so it was the popup being
            // current that blocked BackButton.
            Wait(5f);
            Do("tap MainButton");
            Assert.Null(PopupView.currentPopup);
        }

        [Fact]
        public void WhileTheVideoPlaysNothingIsReachedSoOnlyTheMultipliedClaimPays()
        {
            Boot();
            int coins = StatsManager.instance.currency;
            Do("tap PlayButton", "wait 0.3", "anim Biker CallSendMessage JumpComplete", "contact Gymnast Coin1", "contact Gymnast DeathZone",
                "wait 2.1", "tap NoThanksButton", "tap ProgressMissionsClaimButton", "wait 2");
            // The button reads e.g. "CLAIM x3"; dropping the 7 characters of "CLAIM x" leaves "3",
            // so the multiplier is 3.
            int multiplier = int.Parse(Find<UnityEngine.UI.Text>("ClaimXText").text.Substring("CLAIM x".Length));
            Do("tap ClaimXButton");
            // The tap on ClaimButton during the video must not reach it, so the total gains the
            // multiplier once and nothing more.
            Assert.NotNull(Tap("ClaimButton"));
            Wait(4f);
            Assert.Equal(coins + multiplier, StatsManager.instance.currency);
        }

        [Fact]
        public void WhileTheConsentBlockerIsOnNothingIsReached()
        {
            // Set before Boot so the consent state is already saved when the game starts.
            PlayerPrefs.SetInt("gdpr_country", 1);
            PlayerPrefs.SetInt("gdpr_consent", 0);
            Boot();
            Do("wait 2", "tap SettingsButton", "tap GdprButton");
            Assert.NotNull(Tap("SoundToggle"));
            // The blocked toggle tap left the sound unmuted.
            Assert.False(SoundManager.instance.isMuted);
        }

        [Fact]
        public void DuringARunTheFooterAndHomeAreNotOnScreenUntilTheGameCloses()
        {
            Boot();
            Do("tap PlayButton", "wait 0.3", "anim Biker CallSendMessage JumpComplete");
            Assert.NotNull(Tap("FooterHome"));
            Assert.NotNull(Tap("HomeButton"));
            // Unity appends "(Clone)" to the names of instantiated objects, so it is stripped
            // before comparing.
            Assert.Equal("Game", MainProcess.instance.currentMode().name.Replace("(Clone)", ""));
            Do("tap CloseGameButton", "wait 0.1", "tap FooterHome");
        }

        [Fact]
        public void TheDebugOverlaysShowTheFrameTimeAndTheirButtonHidesTheFooter()
        {
            Boot();
            Wait(4f);
            // 33.3 ms is 1000 / 30, one frame at 30 fps.
            Assert.Contains("gui: \"33.3 ms (30 fps)\", [Disable Hud], [Disable Footer]", ScreenText.Describe());
            Do("gui Disable Footer");
            Assert.NotNull(Tap("FooterHome"));
            // With the footer now inactive, the FooterHome tap reaches nothing.
            Assert.False(Find<Transform>("Footer").gameObject.activeSelf);
        }
    }
}

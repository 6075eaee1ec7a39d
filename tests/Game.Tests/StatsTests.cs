using TORDATRA.BrariDex;
using TrickShotStart;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StatsTests : World
    {
        [Fact]
        public void NewPlayerStartsWith380CoinsShownAndSavedOnPauseWithTheGuestName()
        {
            // A prefs file keeps saved values across the relaunch.
            UsePrefsFile();
            Boot();
            Assert.Equal("380", Find<Text>("Coins").text);
            StatsManager.instance.AddCurrency(20);
            Assert.Equal("400", Find<Text>("Coins").text);
            string name = StatsManager.instance.PlayerName;
            // The guest name ends in exactly three digits.
            Assert.Matches("^Guest_[0-9]{3}$", name);
            // Pausing the app is what saves the coins and the name.
            Host.SendToAll("OnApplicationPause", true);

            Relaunch();
            Boot();
            Assert.Equal("400", Find<Text>("Coins").text);
            Assert.Equal(name, StatsManager.instance.PlayerName);
            // Coins added for a later display are shown when the display catches up.
            StatsManager.instance.AddCurrency(5, false);
            // The balance rises at once, while the shown coins wait.
            Assert.Equal(("400", 405), (Find<Text>("Coins").text, StatsManager.instance.currency));
            StatsManager.instance.AddDisplayedCurrency(5);
            Assert.Equal("405", Find<Text>("Coins").text);
        }

        [Fact]
        public void ScoreIsShownAndABetterScoreIsSavedAndShownAsBest()
        {
            Boot();
            Text best = Find<Text>("BestScoreText");
            // The best score stays empty until one has been saved.
            Assert.Equal("", best.text);
            StatsManager.instance.AddScore(3);
            StatsManager.instance.AddScore(4);
            Assert.Equal("7", Find<Text>("ScoreText").text);
            Assert.True(StatsManager.instance.UpdateBestScore());
            StatsManager.instance.SetScore(5);
            // 5 is not above the best score of 7, so nothing is saved.
            Assert.False(StatsManager.instance.UpdateBestScore());
            Assert.Equal(7, PlayerPrefs.GetInt("bestScore"));

            GameObject bestScore = Find<BestScoreDisplay>().gameObject;
            bestScore.SetActive(false);
            // Re-enabling the display reloads the saved best score.
            bestScore.SetActive(true);
            Assert.Equal("7", best.text);
        }

        [Fact]
        public void FormattedScoreDisplayFormatsEachScoreAndTriggersItsAnimator()
        {
            Text text = null;
            Animator animator = null;
            Host.Build(() =>
            {
                ScoreDisplay display = Build.Add<ScoreDisplay>("Score", null);
                text = Build.Label("ScoreText", display.transform);
                animator = display.gameObject.AddComponent<Animator>();
                display.Set("_text", text).Set("_format", "Score: {0}").Set("_animator", animator).Set("_triggerName", "Bump");
            });
            Assert.Equal("Score: 0", text.text);
            StatsManager.instance.AddScore(12);
            Assert.Equal("Score: 12", text.text);
            Assert.True(animator.IsTriggerSet("Bump"));

            // A destroyed display no longer hears the score.
            Object.Destroy(animator.gameObject);
            // Destroy takes effect only at the end of the frame, so the step lets the display stop
            // listening.
            Host.Step();
            StatsManager.instance.AddScore(1);
            Assert.Equal("Score: 12", text.text);
        }
    }
}

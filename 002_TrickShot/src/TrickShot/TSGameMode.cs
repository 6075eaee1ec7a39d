using TORDATRA.BrariDex;

namespace TrickShot
{
    /// <summary>
    /// The framework's game mode for a TrickShot run, selected with the Game screen.
    /// </summary>
    public class TSGameMode : GameMode<TSGameMode>
    {
        /// <summary>
        /// Ends the game; when the game over's ad is an interstitial, AdsManager shows it if its
        /// pacing and the no-ads state allow.
        /// </summary>
        public void EndGame()
        {
            End();
            if (GameOverManager.instance.lastAd == GameOverAd.Interstitial)
            {
                AdsManager.instance.ShowInterstitialIfPossible();
            }
        }
    }
}

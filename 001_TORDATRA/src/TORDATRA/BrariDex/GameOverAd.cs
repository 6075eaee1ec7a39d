/*
 * Ad kinds offered at game over; None is the zero default.
 */
namespace TORDATRA.BrariDex
{
	public enum GameOverAd
	{
		None,
		RewardedVideo,
		Interstitial,
		CrossPromo
	}
}

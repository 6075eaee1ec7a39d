/// <summary>
/// Shows a currency rewarded video on press, with no completion callback.
/// </summary>
public class FCRewardedVideoButton : TORDATRA.BrariDex.RewardedVideoButton
{
    protected override void Callback()
    {
        AdsManagerWithAnalytics.ShowCurrencyRewardedVideo(null);
    }
}

/*
 * After a successful rewarded video it sets the rewarded-ad ticket. It refreshes the wheel
 * whatever the result, then passes the result to the caller.
 */
using System;
using TORDATRA.BrariDex;

public class FCUnlimitedFortuneWheelContainer : UnlimitedFortuneWheelContainer
{
    public override bool WatchRewardedVideo(Action<bool> onComplete)
    {
        return AdsManagerWithAnalytics.ShowRewardedVideo(result => {
            if (result) {
                _rewardedAdTicket.Set();
            }
            Refresh();
            onComplete?.Invoke(result);
        }, null, "Spin");
    }
}

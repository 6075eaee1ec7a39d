/*
 * Wraps the ad manager's rewarded-video calls and logs a "SelectRewarded" design event saying
 * whether a video was available; the currency variant always logs, while the general one logs only
 * when given a key.
 */
using System;
using TORDATRA.BrariDex;

public static class AdsManagerWithAnalytics
{
	private const string CURRENCY_REWARDED_KEY = "Currency";

	public static bool ShowRewardedVideo(Action<bool> callback = null, Action closeCallback = null, string rewardedKey = null)
	{
		bool available = AdsManager.instance.ShowRewardedVideo(callback, closeCallback);
		// With no key, no event is logged, but the availability result is still returned.
		if (!string.IsNullOrEmpty(rewardedKey))
        {
			AnalyticsManager.LogDesignEvent("SelectRewarded", rewardedKey, available ? "available" : "not_available");
		}

		return available;
	}

	public static bool ShowCurrencyRewardedVideo(Action<bool> callback = null)
	{
		bool available = AdsManager.instance.ShowCurrencyRewardedVideo(callback);
		AnalyticsManager.LogDesignEvent("SelectRewarded", CURRENCY_REWARDED_KEY, available ? "available" : "not_available");

		return available;
	}
}

/*
 * Turns currency rewards from daily gifts, missions, global missions, achievements, the fortune
 * wheel and in-game gold into a coin-flight animation toward the coin icon, and credits the coins
 * as they land. Start subscribes one handler to each of six static events, and OnDestroy removes
 * the same six. Each handler only works out an amount and a starting transform. It then hands both
 * to UIAnimationsManager with the same two callbacks. The balance change, collect sound and light
 * haptic all happen in the per-arrival callback, so this view updates StatsManager as coins arrive
 * rather than when the claim event fires.
 */
using System.Linq;
using TrickShot;
using TORDATRA.BrariDex;
using UnityEngine;

public class FCCurrencyView : View
{
    /// <summary>
    /// Animation template passed to every launch; the destination is always _coinIconTransform.
    /// </summary>
    [SerializeField]
    private CoinExplodeAndGoToTotal _coinAnimation;

    [SerializeField]
    private Transform _coinIconTransform;

    /// <summary>
    /// Filled lazily by the two mission handlers on first use through a scene lookup by type, then
    /// reused on later claims.
    /// </summary>
    private FCMissionsPage _missionPage;
    private MissionsScreen _missionScreen;

    /// <summary>
    /// Subscribes in Start; OnDestroy unsubscribes, so a destroyed view no longer flies coins.
    /// </summary>
    private void Start()
    {
        TSDailyGiftPopup.onReward += OnCurrencyRewardBegins;
        ProgressionManager.onMissionClaimed += OnMissionClaimed;
        ProgressionManager.onGlobalMissionClaimed += OnGlobalMissionClaimed;
        TSAchievementsPage.onClaim += OnAchievementPageClaimed;
        TSCurrencyFortuneWheelReward.onClaim += OnCurrencyShrinkingFortuneWheelClaimed;
        TSInGameView.onGoldEarned += OnInGameGoldEarned;
    }

    private void OnDestroy()
    {
        TSDailyGiftPopup.onReward -= OnCurrencyRewardBegins;
        ProgressionManager.onMissionClaimed -= OnMissionClaimed;
        ProgressionManager.onGlobalMissionClaimed -= OnGlobalMissionClaimed;
        TSAchievementsPage.onClaim -= OnAchievementPageClaimed;
        TSCurrencyFortuneWheelReward.onClaim -= OnCurrencyShrinkingFortuneWheelClaimed;
        TSInGameView.onGoldEarned -= OnInGameGoldEarned;
    }

    void OnCurrencyRewardBegins(TSDailyGiftItem item, int multiplier)
    {
        // The total is the gift's reward times the multiplier, and the coins start from the gift
        // item itself; for example, a 50-coin gift claimed with multiplier 2 flies 100 coins.
        UIAnimationsManager.instance.LaunchAnimation(
            _coinAnimation,
            amount: item.GetCurrencyReward() * multiplier,
            initialPos: item.transform,
            endPos: _coinIconTransform,
            callback: CoinAnimEndCallback,
            onDestinationReached: CoinAnimDestinationReachedUnitaryCallback);
    }

    private void OnMissionClaimed(AchievementData data)
    {
        // The reward comes from the Levels entry at the level index that ProgressionManager
        // reports for this mission.
        int level = ProgressionManager.instance.GetMissionLevel(data);
        int reward = data.Levels[level].Reward;

        if (_missionPage == null)
        {
            _missionPage = FindObjectOfType<FCMissionsPage>();
        }

        if (_missionScreen == null)
        {
            _missionScreen = FindObjectOfType<MissionsScreen>();
        }

        // The missions page is used only when it exists and is active in the hierarchy; otherwise
        // the coins start from the MissionsScreen's entry for the same mission.
        Transform animOrigin = (_missionPage != null && _missionPage.gameObject.activeInHierarchy)
            ? _missionPage.GetMissionPosition(data)
            : _missionScreen.GetMissionPosition(data);

        UIAnimationsManager.instance.LaunchAnimation(
            _coinAnimation,
            amount: reward,
            initialPos: animOrigin,
            endPos: _coinIconTransform,
            callback: CoinAnimEndCallback,
            onDestinationReached: CoinAnimDestinationReachedUnitaryCallback);
    }

    private void OnGlobalMissionClaimed(GlobalMissionReward reward)
    {
        // Only the first entry of Rewards is flown; this handler reads no other entries.
        int currencyReward = reward.Rewards[0].CurrencyReward;

        if (_missionPage == null)
        {
            _missionPage = FindObjectOfType<FCMissionsPage>();
        }

        if (_missionScreen == null)
        {
            _missionScreen = FindObjectOfType<MissionsScreen>();
        }

        // Same page-or-screen choice as for regular missions, but the origin is the global reward
        // coin rather than a mission row.
        Transform animOrigin = (_missionPage != null && _missionPage.gameObject.activeInHierarchy)
            ? _missionPage.GetGlobalRewardCoinPosition()
            : _missionScreen.GetGlobalRewardCoinPosition();

        UIAnimationsManager.instance.LaunchAnimation(
            _coinAnimation,
            amount: currencyReward,
            initialPos: animOrigin,
            endPos: _coinIconTransform,
            callback: CoinAnimEndCallback,
            onDestinationReached: CoinAnimDestinationReachedUnitaryCallback);
    }

    private void OnAchievementPageClaimed(ProgressionReward reward, Transform initialPos)
    {
        UIAnimationsManager.instance.LaunchAnimation(
            _coinAnimation,
            amount: reward.CurrencyReward,
            initialPos: initialPos,
            endPos: _coinIconTransform,
            callback: CoinAnimEndCallback,
            onDestinationReached: CoinAnimDestinationReachedUnitaryCallback);
    }

    private void OnCurrencyShrinkingFortuneWheelClaimed(int amount)
    {
        // The origin is the topmost reward icon: each FortuneWheelRewardItem's child named Icon is
        // sorted by world y ascending, and the last one is taken.
        UIAnimationsManager.instance.LaunchAnimation(
            _coinAnimation,
            amount: amount,
            initialPos: PopupView.GetPopup<UnlimitedFortuneWheelPopup>().
                GetComponentsInChildren<FortuneWheelRewardItem>().
                Select(i => i.transform.Find("Icon")).
                OrderBy(icon => icon.position.y).Last(),
            endPos: _coinIconTransform,
            callback: CoinAnimEndCallback,
            onDestinationReached: CoinAnimDestinationReachedUnitaryCallback);
    }

    private void OnInGameGoldEarned(int amount)
    {
        // In-game gold has no source item, so the coins start from this view's own transform.
        UIAnimationsManager.instance.LaunchAnimation(
               _coinAnimation,
               amount: amount,
               initialPos: this.transform,
               endPos: _coinIconTransform,
               callback: CoinAnimEndCallback,
               onDestinationReached: CoinAnimDestinationReachedUnitaryCallback);
    }

    /// <summary>
    /// Nothing runs when the whole animation ends; crediting happens per arrival in the callback
    /// below.
    /// </summary>
    private void CoinAnimEndCallback()
    {

    }

    /// <summary>
    /// Runs for each arrival with that arrival's value and credits it at once, so the balance rises
    /// in steps while the animation plays.
    /// </summary>
    private void CoinAnimDestinationReachedUnitaryCallback(int value)
    {
        SingletonMB<StatsManager>.instance.AddCurrency(value);
        SingletonMB<SoundManager>.instance.PlaySfxSmart("Fx_CoinCollect");
        Vibration.Haptic(Haptic.FeedbackMode.Impact_Light);
    }
}

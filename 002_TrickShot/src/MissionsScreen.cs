using UnityEngine;
using TORDATRA.BrariDex;

/// <summary>
/// The missions screen of the MissionsProgress mode, or the list of the missions page; it tells where
/// the coins of a claim fly from.
/// </summary>
public class MissionsScreen : MissionsScreenBase
{
    /// <summary>
    /// The missions page's list takes its focus from the page alone; mode 6 focuses the list of its
    /// own screen.
    /// </summary>
    public bool ofPage { get; set; }

    /// <summary>
    /// The page focuses or hides its list; a new focus replaces the countdown still running.
    /// </summary>
    public void Focus(bool focused)
    {
        StopAllCoroutines();
        if (focused) base.OnFocused(); else base.OnHide();
    }

    protected override void OnFocused()
    {
        if (!ofPage) base.OnFocused();
    }

    protected override void OnHide()
    {
        if (!ofPage) base.OnHide();
    }

    /// <summary>
    /// The item of the mission's slot in today's set; the mission must be one of today's.
    /// </summary>
    public Transform GetMissionPosition(AchievementData data)
    {
        return _missionItems[ProgressionManager.instance.GetDailyMissionIndex(data)].transform;
    }

    public Transform GetGlobalRewardCoinPosition()
    {
        return _bonusMission.transform;
    }
}

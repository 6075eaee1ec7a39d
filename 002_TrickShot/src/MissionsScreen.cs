using UnityEngine;
using TORDATRA.BrariDex;

/// <summary>
/// The missions screen of the MissionsProgress mode; it tells where the coins of a claim fly from.
/// </summary>
public class MissionsScreen : MissionsScreenBase
{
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

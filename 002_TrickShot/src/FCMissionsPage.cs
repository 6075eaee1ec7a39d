using UnityEngine;
using TORDATRA.BrariDex;

/// <summary>
/// The start pages' missions page. Its list is a MissionsScreen, so the coins of a claim fly from
/// that screen's items.
/// </summary>
public class FCMissionsPage : Page
{
    [SerializeField]
    private MissionsScreen _missionsScreen;

    public Transform GetMissionPosition(AchievementData data)
    {
        return _missionsScreen.GetMissionPosition(data);
    }

    public Transform GetGlobalRewardCoinPosition()
    {
        return _missionsScreen.GetGlobalRewardCoinPosition();
    }
}

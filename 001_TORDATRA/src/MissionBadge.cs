/*
 * Badge that shows its icon while ProgressionManager reports claimable missions. It checks again
 * when a mission is claimed, incremented or skipped, when a global mission is claimed, when a game
 * ends and when the day changes. Each subscription made in Awake is removed in OnDestroy.
 */
using UnityEngine;
using TORDATRA.BrariDex;


public class MissionBadge : Badge
{
    private void Awake()
    {
        ProgressionManager.onMissionClaimed += OnPossibleMissionAchievement;
        ProgressionManager.onMissionIncremented += OnPossibleMissionAchievement;
        ProgressionManager.onMissionSkipped += OnPossibleMissionAchievement;
        ProgressionManager.onGameEnded += Refresh;
        ProgressionManager.onGlobalMissionClaimed += OnPossibleMissionAchievement;
        ProgressionManager.onDayChanged += Refresh;
    }

    private void OnDestroy()
    {
        ProgressionManager.onMissionClaimed -= OnPossibleMissionAchievement;
        ProgressionManager.onMissionIncremented -= OnPossibleMissionAchievement;
        ProgressionManager.onMissionSkipped -= OnPossibleMissionAchievement;
        ProgressionManager.onGameEnded -= Refresh;
        ProgressionManager.onGlobalMissionClaimed -= OnPossibleMissionAchievement;
        ProgressionManager.onDayChanged -= Refresh;
    }

    /// <summary>
    /// Two overloads let one handler name subscribe to events carrying either an AchievementData or
    /// a GlobalMissionReward; both ignore the argument and only refresh.
    /// </summary>
    void OnPossibleMissionAchievement(AchievementData mission) => Refresh();
    void OnPossibleMissionAchievement(GlobalMissionReward missionReward) => Refresh();

    protected override bool ShouldDisplay()
    {
        // Until ProgressionManager is initialized the icon stays hidden and no mission query is
        // made.
        if (!ProgressionManager.instance.IsInitialized)
        {
            return false;
        }

        return ProgressionManager.instance.HasClaimableMissions(true);
    }
}

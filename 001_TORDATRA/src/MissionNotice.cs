/*
 * When an increment brings a daily mission exactly to its objective, queues a localized "mission
 * passed" notice on the parent NoticeView.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class MissionNotice : Notice
{
    protected override void OnAwake()
    {
        ProgressionManager.onMissionIncremented += OnMissionIncremented;
    }

    private void OnDestroy()
    {
        ProgressionManager.onMissionIncremented -= OnMissionIncremented;
    }

    private void OnMissionIncremented(AchievementData achievementData)
    {
        int progression = ProgressionManager.instance.GetMissionProgression(achievementData);
        int objective = ProgressionManager.instance.GetMissionObjective(achievementData);
        
        // Only daily missions produce a notice; other missions still trigger this handler.
        if (!ProgressionManager.instance.IsDailyMission(achievementData))
        {
            return;
        }

        // Exact equality makes the notice appear on the increment that reaches the objective. For
        // example, 4 of 5 is skipped and 5 of 5 is shown, while a progression above the objective
        // is skipped as well.
        if (progression != objective)
        {
            return;
        }

        string missionText = LocalizationManager.instance.GetLocalizedString(achievementData.Description, objective);
        string text = string.Format("{0}\n{1}",
            LocalizationManager.instance.GetLocalizedString(LocalizationKey.MISSION_PASSED),
            missionText);
        _noticeView.EnqueueNotice(text, this);
    }
}

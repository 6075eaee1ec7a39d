/*
 * Turns each achievement level passed, reported by ProgressionManager, into a two-line localized
 * notice and queues it on the parent NoticeView. The handler is subscribed in OnAwake and removed
 * in OnDestroy.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class AchievementNotice : Notice
{
    protected override void OnAwake()
    {
        ProgressionManager.onAchievementLevelPassed += OnAchievementLevelPassed;
    }

    private void OnDestroy()
    {
        ProgressionManager.onAchievementLevelPassed -= OnAchievementLevelPassed;
    }

    private void OnAchievementLevelPassed(AchievementData achievementData, int objective)
    {
        // The reached objective is passed as a format argument to the achievement's localized
        // description.
        string achievementText = LocalizationManager.instance.GetLocalizedString(achievementData.Description, objective);
        string text = string.Format("{0}\n{1}",
            LocalizationManager.instance.GetLocalizedString(LocalizationKey.NOTIFICATION_ACHIEVEMENT),
            achievementText);
        _noticeView.EnqueueNotice(text, this);
    }
}

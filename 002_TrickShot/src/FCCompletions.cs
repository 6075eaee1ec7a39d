using TORDATRA.BrariDex;

/// <summary>
/// Feeds the daily missions and the achievements from play: a mission or an achievement counts a
/// completion type when it is named after it, e.g. "GrabBar".
/// </summary>
public static class FCCompletions
{
    public enum CompletionType
    {
        DoMissions,
        UnlockCharacter,
        ReachLevel,
        PerformPerfect,
        PlayRun,
        GetCoin,
        GrabBar,
        Fall,
        HitBox
    }

    /// <summary>
    /// For counts that are read rather than added up, such as the level reached.
    /// </summary>
    public static void Set(CompletionType type, int value)
    {
        string name = type.ToString();
        // SetMissionProgression throws for an unknown name; it only moves today's missions anyway.
        if (ProgressionManager.instance.IsDailyMission(name))
        {
            ProgressionManager.instance.SetMissionProgression(name, value);
        }
        ProgressionManager.instance.SetAchievementProgression(name, value);
    }

    /// <summary>
    /// Adds one. Returns true when one of today's missions of that name moved: not when it was
    /// already complete or claimed.
    /// </summary>
    public static bool Increment(CompletionType type)
    {
        string name = type.ToString();
        ProgressionManager progression = ProgressionManager.instance;
        progression.IncrementAchievement(name);
        // The day is checked first, so the count compared is today's.
        progression.CheckMissionDay();
        if (!progression.IsDailyMission(name))
        {
            return false;
        }
        AchievementData mission = progression.GetMission(name);
        int before = progression.GetMissionProgression(mission);
        progression.IncrementMission(mission, 1);
        return progression.GetMissionProgression(mission) != before;
    }
}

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
    /// Adds one. Returns true when today's missions hold one of that name, which then moved unless
    /// it was already complete or claimed.
    /// </summary>
    public static bool Increment(CompletionType type)
    {
        string name = type.ToString();
        ProgressionManager.instance.IncrementAchievement(name);
        // IncrementMission checks the day first, so today's set is known only after it.
        return ProgressionManager.instance.IncrementMission(name, 1) && ProgressionManager.instance.IsDailyMission(name);
    }
}

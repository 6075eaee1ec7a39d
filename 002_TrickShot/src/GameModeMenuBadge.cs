/// <summary>
/// A badge that shows while any mode is unlocked but not yet played, and rechecks each time the
/// manager reports an unlock.
/// </summary>
public class GameModeMenuBadge : Badge
{
    void Awake()
    {
        GameModesManager.OnModeUnlocked += OnModeUnlocked;
    }

    void OnDestroy()
    {
        GameModesManager.OnModeUnlocked -= OnModeUnlocked;
    }

    void OnModeUnlocked(GameMode mode)
    {
        Refresh();
    }

    protected override bool ShouldDisplay() => MonoSingleton<GameModesManager>.instance.gameModes.Exists(m => m.isUnlocked && !m.hasBeenPlayed);
}

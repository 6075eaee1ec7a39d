/*
 * Unlocks a mode once the player reaches a given level in another chosen mode. Saved progress is
 * checked on enable, and level events are checked live.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeUnlockAtLevel : GameModeUnlockable
{
    [SerializeField] private int level;
    [SerializeField] private GameMode mode;

    public override string unlockCondition => $"Complete <color=#E5555E>level {level}</color> in {mode.modeName} mode to play {modeName} mode";

    protected override void OnAwake()
    {
        LevelGenerator.OnLevelReached += OnLevelReached;
    }

    protected override bool CheckIfUnlocked()
    {
        // This uses >=, so with level 5 an index of 5 or more unlocks the mode.
        return LevelGenerator.GetCurrentLevelIndexForMode(mode) >= level;
    }

    void OnDestroy()
    {
        LevelGenerator.OnLevelReached -= OnLevelReached;
    }

    void OnLevelReached(int levelReached)
    {
        if (levelReached >= level)
        {
            // The event carries only a number, so progress counts only while the tracked mode is
            // the current one.
            if (MonoSingleton<GameModesManager>.instance.currentGameMode == mode)
            {
                Unlock();
            }
        }
    }
}

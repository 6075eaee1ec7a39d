using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the current level of the current game mode and moves to the next one when a level is
/// complete. The level reached is kept per mode, under the mode's level prefix.
/// </summary>
public class LevelGenerator : MonoSingleton<LevelGenerator>
{
    private const string CURRENT_LEVEL_KEY = "CurrentLevel";

    /// <summary>
    /// Raised with the 0-based index of the level reached.
    /// </summary>
    public static System.Action<int> OnLevelReached;

    /// <summary>
    /// The levels in play order; past the last one they start again from the first.
    /// </summary>
    [SerializeField]
    private List<GameObject> _levels;

    /// <summary>
    /// Static, so the current level is read once and kept through scene reloads; it belongs to the
    /// mode it was read for, so a mode change or a save reset must delete it.
    /// </summary>
    private static bool isLevelCached;
    private static int cachedLevelIndex;

    public int currentLevelIndex
    {
        get
        {
            if (!isLevelCached)
            {
                cachedLevelIndex = GetCurrentLevelIndexForMode(GameModesManager.instance.currentGameMode);
                isLevelCached = true;
            }
            return cachedLevelIndex;
        }
    }

    void Start()
    {
        Instantiate(_levels[currentLevelIndex % _levels.Count], transform);
        GameManager.instance.OnLevelComplete += OnLevelComplete;
    }

    public static void DeleteCachedLevel()
    {
        isLevelCached = false;
    }

    public static int GetCurrentLevelIndexForMode(GameMode mode)
    {
        return PlayerPrefs.GetInt(mode.levelPrefix + CURRENT_LEVEL_KEY, 0);
    }

    private void OnLevelComplete()
    {
        cachedLevelIndex = currentLevelIndex + 1;
        PlayerPrefs.SetInt(GameModesManager.instance.currentGameMode.levelPrefix + CURRENT_LEVEL_KEY, cachedLevelIndex);

        if (OnLevelReached != null)
            OnLevelReached(cachedLevelIndex);
    }
}

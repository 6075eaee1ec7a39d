/*
 * Holds the mode list and the current mode, starting on the first mode at Awake. It passes each
 * mode's unlock on through the static OnModeUnlocked event. Selecting a mode counts the change,
 * sends analytics unless it is the startup call, saves the mode's id and loads its scene.
 * OpenLastGameMode restores the saved mode, falling back to the first one.
 */
using System.Collections.Generic;
using UnityEngine;
using TORDATRA.BrariDex;

public class GameModesManager : MonoSingleton<GameModesManager>
{
    [SerializeField] private List<GameMode> _gameModes = default;
    public static System.Action<GameMode> OnModeUnlocked;
    public static System.Action<GameMode> OnModeSelected;

    public List<GameMode> gameModes => _gameModes;
    public GameMode currentGameMode { get; private set; }

    PersistentString lastPlayedMode = new PersistentString("lastPlayedMode");
    const string LAST_PLAYED_MODE_KEY = "lastPlayedMode";
    PersistentInt nbTimesChangedMode = new PersistentInt("nbTimesChangedMode", 0);
    const string NB_TIMES_CHANGED_MODE_KEY = "nbTimesChangedMode";

    void Awake()
    {
        // Select first mode
        currentGameMode = gameModes[0];
        // This runs on every Awake, so the first mode always counts as played.
        gameModes[0].SelectMode();

        gameModes.ForEach(m =>
        {
            // The lambda captures m, so each mode's unlock event reports that mode.
            m.OnUnlocked += () => OnModeUnlocked?.Invoke(m);
        });
    }

    public void SelectGameMode(GameMode mode, bool init = false)
    {
        // Re-selecting the current mode does nothing, except on the startup call, which must still
        // load the scene.
        if (mode == currentGameMode && !init)
        {
            return;
        }

        // The counter also grows on startup calls, so the numbers logged include those.
        nbTimesChangedMode.value++;
        if (!init)
        {
            AnalyticsManager.LogDesignEvent("SelectGameMode", mode.id, nbTimesChangedMode.value + "th time changed");
            AnalyticsManager.LogDesignEvent("ChangeGameMode", nbTimesChangedMode.value + "th time", mode.id);
        }

        currentGameMode = mode;
        mode.SelectMode();

        // Listeners are told before the id is saved and the scene load is requested.
        OnModeSelected?.Invoke(mode);

        lastPlayedMode.value = mode.id;
        Application.LoadLevel(mode.sceneName);
    }

    public void OpenLastGameMode()
    {
        // With no saved id, the first mode is used.
        GameMode lastGameMode = gameModes[0];

        string lastModeID = lastPlayedMode.value;
        if (!string.IsNullOrEmpty(lastModeID))
        {
            // An id matching no mode, e.g. of a mode since removed, keeps the first mode.
            lastGameMode = GetMode(lastModeID) ?? gameModes[0];
        }

        SelectGameMode(lastGameMode, true);
    }

    private GameMode GetMode(string modeId)
    {
        foreach (GameMode mode in gameModes)
        {
            if (mode.id == modeId)
            {
                return mode;
            }
        }
        return null;
    }
}

/*
 * Builds one button per mode and moves a selection frame over the current mode's button. The frame
 * is sized to the button prefab plus 15 on each axis. It follows later selections through the
 * manager's event.
 */
using System; using System.Collections.Generic; using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameModesList : MonoBehaviour
{
    [SerializeField] private GameModeButton _gameModeButtonPrefab;
    [SerializeField] private RectTransform _selection;

    private Dictionary<GameMode, GameModeButton> createdButtons = new Dictionary<GameMode, GameModeButton>();

    private IEnumerator Start()
    {
        foreach (GameMode gameMode in MonoSingleton<GameModesManager>.instance.gameModes)
        {
            GameModeButton item = Instantiate(_gameModeButtonPrefab, transform);
            item.Init(gameMode);
            createdButtons.Add(gameMode, item);
        }

        // For example, a 200x80 prefab gives a 215x95 frame.
        _selection.sizeDelta = (_gameModeButtonPrefab.transform as RectTransform).sizeDelta + new Vector2(15, 15);

        // This subscribes only after every button exists, so the dictionary lookup in
        // OnModeSelected can find its entry.
        GameModesManager.OnModeSelected += OnModeSelected;

        // Waiting one frame lets the layout place the new buttons before their positions are read.
        yield return null;

        OnModeSelected(MonoSingleton<GameModesManager>.instance.currentGameMode);
    }

    private void OnDestroy()
    {
        GameModesManager.OnModeSelected -= OnModeSelected;
    }

    private void OnModeSelected(GameMode mode)
    {
        // The indexer needs the mode to be one of the manager's modes; each of those got a button
        // above.
        GameModeButton item = createdButtons[mode];
        _selection.position = item.transform.position;
    }
}

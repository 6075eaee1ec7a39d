/*
 * Announces each newly unlocked mode once through a one-button popup. Unlocks are queued, and each
 * time the popup is shown it displays the next pending mode. Modes that are already unlocked when
 * it initialises are recorded as announced, so they never produce a popup.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GameModeUnlockedPopup : TORDATRA.BrariDex.Popup
{
    /// <summary>
    /// This holds every mode either announced or unlocked at start, and it blocks a second popup
    /// for the same mode.
    /// </summary>
    private readonly List<GameMode> _announcedModes = new List<GameMode>();
    private readonly Queue<GameMode> _modesToShow = new Queue<GameMode>();

    /// <summary>
    /// Each mode unlocked from now on is announced once, behind any popup up; the modes already
    /// unlocked were announced before.
    /// </summary>
    protected override void OnInitialize()
    {
        _announcedModes.AddRange(GameModesManager.instance.gameModes.FindAll(m => m.isUnlocked));
        GameModesManager.OnModeUnlocked += OnModeUnlocked;
    }

    private void OnModeUnlocked(GameMode mode)
    {
        if (_announcedModes.Contains(mode))
            return;
        _announcedModes.Add(mode);
        _modesToShow.Enqueue(mode);
        // The popup is queued once per mode. Two quick unlocks queue it twice, and each showing
        // takes one mode from the queue.
        TORDATRA.BrariDex.PopupView.QueuePopup(this);
    }

    protected override void OnShow()
    {
        // If it is shown with nothing pending, the previous message is left as it was.
        if (_modesToShow.Count > 0)
            SetUnlockedGameMode(_modesToShow.Dequeue());
    }

    protected override TORDATRA.BrariDex.PopupUiDisplay GetDisplayUiElements()
    {
        return TORDATRA.BrariDex.PopupUiDisplay.SingleButton;
    }

    public void SetUnlockedGameMode(GameMode unlocked)
    {
        _messageTextUI.text = $"You just unlocked {unlocked.modeName} mode!";
    }
}

using TMPro;
using UnityEngine;

/// <summary>
/// Popup announcing a newly unlocked mode.
/// </summary>
public class GameModeUnlockedPopup : TORDATRA.BrariDex.Popup
{
    protected override TORDATRA.BrariDex.PopupUiDisplay GetDisplayUiElements()
    {
        return TORDATRA.BrariDex.PopupUiDisplay.SingleButton;
    }

    public void SetUnlockedGameMode(GameMode unlocked)
    {
        _messageTextUI.text = $"You just unlocked {unlocked.modeName} mode!";
    }
}

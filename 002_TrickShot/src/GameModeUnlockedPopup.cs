using TMPro;
using UnityEngine;

/// <summary>
/// Popup announcing a newly unlocked mode.
/// </summary>
public class GameModeUnlockedPopup : TORDATRA.BrariDex.Popup
{
    protected override TORDATRA.BrariDex.PopupUiDisplay GetDisplayUiElements()
    {
        return TORDATRA.BrariDex.PopupUiDisplay.POPUP_MAIN_ACTION;
    }

    public void SetUnlockedGameMode(GameMode unlocked)
    {
        _messageTextUI.text = $"You just unlocked {unlocked.modeName} mode!";
    }
}

/*
 * A one-button popup that says a mode is locked and shows that mode's unlock condition as the
 * message.
 */
using TMPro;
using UnityEngine;

public class GameModeLockedPopup : TORDATRA.BrariDex.Popup
{
    protected override TORDATRA.BrariDex.PopupUiDisplay GetDisplayUiElements()
    {
        return TORDATRA.BrariDex.PopupUiDisplay.SingleButton;
    }

    public void SetForGameMode(GameMode mode)
    {
        _titleTextUI.text = "Mode Locked";
        _messageTextUI.text = mode.unlockCondition;
        _mainBtnText.text = "OK";
    }
}

/*
 * Popup that shows only a title, set to a fixed English text each time it opens.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class GameModesPopup : TORDATRA.BrariDex.Popup
{
    protected override PopupUiDisplay GetDisplayUiElements() {
        return PopupUiDisplay.Title;
    }

    protected override void OnShow() {
        _titleTextUI.text = "GAME MODES";
    }
}

/*
 * Presents one game mode as a button showing its name and color, with a lock overlay that hides
 * when the mode reports it is unlocked. Clicking an unlocked mode clears the cached level, closes
 * the parent popup and then selects the mode, while a locked mode opens a locked-mode popup set
 * for that mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;


public class GameModeButton : ButtonController
{
    [SerializeField] private Text _nameLbl;
    [SerializeField] private Image _iconImg;
    [SerializeField] private Image _bgImg;
    [SerializeField] private GameObject _lock;

    private GameMode _mode;

    public void Init(GameMode mode)
    {
        _mode = mode;

        _nameLbl.text = mode.modeName;
        _bgImg.color = mode.color;
        _button.onClick.AddListener(OnClick);
        _lock.SetActive(!mode.isUnlocked);
        mode.OnUnlocked += OnModeUnlocked;
    }


    private void OnDestroy()
    {
        _mode.OnUnlocked -= OnModeUnlocked;
    }

    private void OnModeUnlocked()
    {
        _lock.SetActive(false);
    }

    private void OnClick()
    {
        if(_mode.isUnlocked)
        {
            LevelGenerator.DeleteCachedLevel();
            // Selection waits for the popup close event, and LoadGameMode unsubscribes itself so
            // later popup closes don't select the mode again.
            PopupView.onPopupClose += LoadGameMode;
            GetComponentInParent<PopupView>().ClosePopup();
        } else
        {
            //Show locked popup
            GameModeLockedPopup popup = PopupView.GetPopup<GameModeLockedPopup>(false);
            popup.SetForGameMode(_mode);
            PopupView.ShowPopup<GameModeLockedPopup>(false, true);
        }
    }

    private void LoadGameMode()
    {
        PopupView.onPopupClose -= LoadGameMode;
        GameModesManager.instance.SelectGameMode(_mode, false);
    }
}

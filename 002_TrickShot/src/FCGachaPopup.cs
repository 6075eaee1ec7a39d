/*
 * Popup that plays the gacha reveal for a skin unlocked by the gacha button. SetParameters stores
 * the skin, hides the background and makes the image container visible but transparent. The
 * GachaAnim coroutine disables the back button and the other buttons, then flickers skin sprites
 * from the supplied iterator with growing delays. It then reveals the last skin, focuses that
 * skin's inventory category, spawns a tinted particle and turns the controls back on. The main
 * button selects the stored skin and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

public class FCGachaPopup : GachaPopup
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private CanvasGroup _buttonCanvasGroup;
    [SerializeField]
    private Image _rarityColor;
    [SerializeField]
    private Image _background;

    /// <summary>
    /// Set in SetParameters and cleared once the main button has selected it.
    /// </summary>
    protected SkinData _unlockedSkin;

    [Tooltip("Particle to instantiate : should auto destroy at anim end!")]
    [SerializeField]
    ParticleSystem _particleToInstantiate;

    /// <summary>
    /// Particle from the previous reveal, destroyed at the start of the next one so only one is
    /// alive at a time.
    /// </summary>
    ParticleSystem _instantiatedParticle;

    protected override PopupUiDisplay GetDisplayUiElements()
    {
        return PopupUiDisplay.AdditionalButton | PopupUiDisplay.MainButton | PopupUiDisplay.Message;
    }

    public override void SetParameters(SkinData unlockedSkin)
    {
        base.SetParameters(unlockedSkin);

        _unlockedSkin = unlockedSkin;


        _background.gameObject.SetActive(false);

        _image.transform.parent.gameObject.SetActive(true);
        // Alpha 0 keeps the image hidden until the animation tints it black and then white.
        _image.color = new Color(1, 1, 1, 0);
    }

    public override void OnMainButtonPressed()
    {
        base.OnMainButtonPressed();
        OnUseButtonClick();
    }

    private void OnUseButtonClick()
    {
        SingletonMB<SkinManager>.instance.SetSelectedSkin(_unlockedSkin);
        _unlockedSkin = null;
        GetComponentInParent<PopupView>().ClosePopup();
    }

    protected override IEnumerator GachaAnim(IEnumerator<SkinData> skinIterator, int ticks)
    {
        // Back stays disabled for the whole reveal and is restored at its end.
        popupView.SetBackButtonActive(false);

        if(_instantiatedParticle!=null)
        {
            Destroy(_instantiatedParticle.gameObject);
        }

        this._buttonCanvasGroup.alpha = 0;
        _mainButton.interactable = false;
        _additionalButton.interactable = false;
        _messageTextUI.text = string.Empty;
        _titleTextUI.canvasRenderer.SetAlpha(0);
        _titleTextUI.text = "New Skin!";

        SetUIElementsActive(title: true, message: true, mainButton: true, additionalButton: true);

        _mainBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(1029);
        _additionalBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(1030);
        // Real-time waits keep the reveal at the same speed whatever Time.timeScale is.
        yield return new WaitForSecondsRealtime(0.15f);
        _image.color = Color.black;
        _rarityColor.enabled = true;

        for (int i = 0; i < ticks; i++)
        {
            // The delay grows linearly from 0.005s toward 0.4s. With 10 ticks, i=0 waits 0.005s,
            // i=5 about 0.2025s and i=9 about 0.3605s.
            float ratio = Mathf.InverseLerp(0, ticks, i);
            float interval = Mathf.Lerp(0.005f, 0.4f, ratio);
            // Each tick advances the iterator once, so the skin shown on the last tick stays in
            // Current for the category focus below.
            skinIterator.MoveNext();
            SkinData skin = skinIterator.Current;
            _image.sprite = skin.sprite;
            SingletonMB<SoundManager>.instance.PlaySfx("tick_gacha", true);
            Vibration.Haptic(Haptic.FeedbackMode.Impact_Medium);
            yield return new WaitForSecondsRealtime(interval);
        }

        _rarityColor.enabled = false;
        _image.color = Color.white;
        SingletonMB<SoundManager>.instance.PlaySfx("unlock", true);

        FCInventoryPageManager.instance.FocusByCategory(skinIterator.Current.category);

        if (_particleToInstantiate != null)
        {
            // Parented to the popup and placed at its local origin, with its start colour taken
            // from the rarity image.
            _instantiatedParticle = Instantiate(_particleToInstantiate, transform);
            var pmain = _instantiatedParticle.main;
            pmain.startColor = _rarityColor.color;
            _instantiatedParticle.transform.localPosition = Vector3.zero;
        }

        _background.gameObject.SetActive(true);

        _titleTextUI.canvasRenderer.SetAlpha(1);
        _messageTextUI.canvasRenderer.SetAlpha(1);

        this._buttonCanvasGroup.alpha = 1;
        _mainButton.interactable = true;
        _additionalButton.interactable = true;

        _skinterator = null;

        popupView.SetBackButtonActive(true);
    }

    public override void OnClose()
    {
        _background.gameObject.SetActive(false);
    }
}

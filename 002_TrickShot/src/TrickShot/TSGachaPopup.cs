/*
 * Runs a slot-machine style reveal of a newly won ball skin in a popup. SetParameters hides the
 * background and makes the skin image transparent. GachaAnim disables the back button and hides
 * the button and title. It then steps through skins from the iterator for the given number of
 * ticks, at slowing intervals, with a tick sound and haptic, showing each rarity name and color.
 * The last skin shown is selected and its rarity color tints the message, background and an
 * optional particle before controls return. OnClose resets the message color and hides the
 * background.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;
using TORDATRA.BrariDex;

namespace TrickShot
{
    public class TSGachaPopup : GachaPopup
    {
        [SerializeField]
        private Image _image;
        [SerializeField]
        private CanvasGroup _buttonCanvasGroup;
        [SerializeField]
        private Image _rarityColor;
        [SerializeField]
        private Mask _mask;
        [SerializeField]
        private Image _background;

        [Tooltip("Particle to instantiate : should auto destroy at anim end!")]
        [SerializeField]
        private ParticleSystem _particleToInstantiate;
        private ParticleSystem _instantiatedParticle;

        protected override PopupUiDisplay GetDisplayUiElements()
        {
            // The flags are combined with bitwise OR, so only the title, message and main button
            // areas are displayed.
            return PopupUiDisplay.Title | PopupUiDisplay.Message | PopupUiDisplay.MainButton;
        }
        
        public override void SetParameters(SkinData unlockedSkin)
        {
            base.SetParameters(unlockedSkin);

            // We don't want the gacha popup to care about its appearence :
            _background.gameObject.SetActive(false);
            _image.transform.parent.gameObject.SetActive(true); // mask

            // Transparent white keeps the image laid out but invisible until GachaAnim sets it to
            // opaque white.
            _image.color = new Color(1, 1, 1, 0); // mask
        }

        protected override IEnumerator GachaAnim(IEnumerator<SkinData> skinIterator, int ticks)
        {
            popupView.SetBackButtonActive(false);
            
            // Just a little safeguard if we tap better than expected and previous particles haven't destroy themselves yet.
            if(_instantiatedParticle != null)
                Destroy(_instantiatedParticle.gameObject); 

            // We don't want the gacha popup to care about its appearence :
            _buttonCanvasGroup.alpha = 0;
            _mainButton.interactable = false;
            _messageTextUI.text = "";
            // The title is hidden through its canvas renderer alpha and restored further down, so
            // the text can be set now without showing.
            _titleTextUI.canvasRenderer.SetAlpha(0);
            _titleTextUI.text = "New Ball!";
            _mainBtnText.text = LocalizationManager.instance.GetLocalizedString(1029); 

            // Realtime waits keep the animation running even when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(0.15f);

            _image.color = Color.white; // mask
            _mask.enabled = true;
            _rarityColor.enabled = true;
            for (int i = 0; i < ticks; i++)
            {
                // Intervals grow linearly and never reach 0.4 because i/ticks stays below 1. With
                // ticks = 20: i=0 gives 0.005 s, i=10 gives 0.2025 s, i=19 gives 0.38025 s. With
                // ticks of zero the loop is skipped and Current is read below without any
                // MoveNext.
                float interval = Mathf.Lerp(0.005f, 0.4f, (float)i / ticks);
                // The result of MoveNext is ignored, so the iterator must supply at least ticks
                // items, each a TSSkinData, or currentSkin is null and the next line throws.
                skinIterator.MoveNext();
                TSSkinData currentSkin = skinIterator.Current as TSSkinData;
                this._image.sprite = currentSkin.sprite;
                Color rarityColor = RarityManager.instance.GetRarityColor(currentSkin.rarity);
                this._rarityColor.color = rarityColor;

                SoundManager.instance.PlaySfx("tick_gacha");
                Vibration.Haptic(Haptic.FeedbackMode.Selection);

                _messageTextUI.text = LocalizationManager.instance.GetLocalizedString(RarityManager.instance.GetRarityLocalizationKey(currentSkin.rarity));
                _messageTextUI.color = RarityManager.instance.GetRarityColor(currentSkin.rarity);

                yield return new WaitForSecondsRealtime(interval);
            }
            _mask.enabled = false;
            _rarityColor.enabled = false;

            SoundManager.instance.PlaySfx("unlock");
            // The skin left on screen after the final tick is the one selected.
            SkinManager.instance.SetSelectedSkin(skinIterator.Current);
            
            TSSkinData currentSkinData = skinIterator.Current as TSSkinData;

            _messageTextUI.text = LocalizationManager.instance.GetLocalizedString(RarityManager.instance.GetRarityLocalizationKey(currentSkinData.rarity));
            // _rarityColor still holds the last tick's rarity color even though the image was
            // disabled above, so the message, background and particle all share it.
            _messageTextUI.color = _rarityColor.color; 

            _background.color = _messageTextUI.color ; 

            if(_particleToInstantiate != null)
            {
                // Parented to the popup and placed at local zero so it appears centred; if it
                // still exists when the next reveal starts, GachaAnim destroys it.
                _instantiatedParticle = Instantiate<ParticleSystem>(_particleToInstantiate, this.transform); // This instantiated particle should autodestroy itself. 
                ParticleSystem.MainModule main = _instantiatedParticle.main;
                main.startColor = _rarityColor.color;
                _instantiatedParticle.transform.localPosition = Vector3.zero;
            }

            _background.gameObject.SetActive(true);
            _titleTextUI.canvasRenderer.SetAlpha(1f);
            _messageTextUI.canvasRenderer.SetAlpha(1f);
            _buttonCanvasGroup.alpha = 1;
            _mainButton.interactable = true;
            _skinterator = null;
            // Back navigation is re-enabled only after the result is fully shown and the button is
            // interactable again.
            popupView.SetBackButtonActive(true);
        }

        public override void OnClose()
        {
            // Resetting here means a later popup does not start with the previous rarity's color;
            // SetParameters also hides the background again.
            _messageTextUI.color = Color.black;
            _background.gameObject.SetActive(false);
        }

    }
}

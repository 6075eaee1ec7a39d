/*
 * Shows the skin won from a special event, with a title, two localized buttons, an unlock sound
 * and an optional particle effect. SetParameters fills the popup and records the skin. Pressing
 * the main button selects that skin and closes the popup through its parent PopupView.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    public class SpecialEventGiftPopup : Popup
    {
        [SerializeField]
        private Image _image;
        protected SkinData _unlockedSkin;

        [Tooltip("Particle to instantiate : should auto destroy at anim end!")]
        [SerializeField]
        private ParticleSystem _particleToInstantiate;
        private ParticleSystem _instantiatedParticle;

        protected override PopupUiDisplay GetDisplayUiElements()
        {
            // Title and both buttons are always shown, whatever the reward holds.
            return PopupUiDisplay.AdditionalButton | PopupUiDisplay.MainButton | PopupUiDisplay.Title;
        }

        public void SetParameters(SpecialEventGiftReward reward)
        {
            // Destroys the particle from an earlier call, so calling SetParameters again does not
            // leave two effects running.
            if (_instantiatedParticle != null)
            {
                Destroy(_instantiatedParticle.gameObject);
            }
            _unlockedSkin = reward.skinToUnlock;
            // Activates the image's parent object, which holds the skin preview.
            _image.transform.parent.gameObject.SetActive(true);
            _image.sprite = reward.skinToUnlock.sprite;

            _titleTextUI.text = reward.unlockPopupTitle;
            _mainBtnText.text = LocalizationManager.instance.GetLocalizedString(1029);
            _additionalBtnText.text = LocalizationManager.instance.GetLocalizedString(1030);

            if (_particleToInstantiate != null)
            {
                // The particle is parented to the popup and placed at its local origin. Per the
                // tooltip, the prefab is expected to destroy itself when its animation ends.
                _instantiatedParticle = Instantiate(_particleToInstantiate, this.transform);
                _instantiatedParticle.transform.localPosition = Vector3.zero;
            }

            SoundManager.instance.PlaySfx("unlock", true, 1f, false);
        }

        public override void OnMainButtonPressed()
        {
            // Base handling runs first, then the won skin is selected and the popup closes.
            base.OnMainButtonPressed();
            OnUseButtonClick();
        }

        private void OnUseButtonClick()
        {
            SkinManager.instance.SetSelectedSkin(_unlockedSkin);
            // Cleared once used, so a later press without a new SetParameters selects null.
            _unlockedSkin = null;

            GetComponentInParent<PopupView>().ClosePopup();
        }
    }
}

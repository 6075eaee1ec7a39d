/*
 * Asks before quitting. The popup shows a message with a main button and an additional button,
 * each text looked up by a fixed localization key, and the main button quits the application.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class ExitPopup : Popup
	{
		protected override PopupUiDisplay GetDisplayUiElements()
		{
			return PopupUiDisplay.Message | PopupUiDisplay.MainButton | PopupUiDisplay.AdditionalButton;
		}

		protected override void OnShow()
		{
			_messageTextUI.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString((LocalizationKey)1281);
			_mainBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString((LocalizationKey)1282);
			_additionalBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString((LocalizationKey)1283);
		}

		public override void OnMainButtonPressed()
		{
			Application.Quit();
		}

	}
}

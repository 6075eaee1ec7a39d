/*
 * Shows the settings using only the title and main button of the common UI, with texts from fixed
 * localization keys, and activates the popup's own settings buttons on each show.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class SettingsPopup : Popup
	{
		#region Properties
		[SerializeField]
		private GameObject _settingsBtns;

		#endregion Properties

		protected override PopupUiDisplay GetDisplayUiElements()
		{
			return PopupUiDisplay.Title | PopupUiDisplay.MainButton;
		}
		protected override void OnShow()
		{
			_titleTextUI.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString((LocalizationKey)1007);
			_mainBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString((LocalizationKey)1030);
			_settingsBtns.SetActive(true);
		}
	}
}

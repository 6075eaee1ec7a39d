/*
 * Shows purchase progress and results. The popup opens with a loading or an error message, then
 * UpdatePopup swaps in the text for the outcome and reveals the main button. The popup type
 * decides which elements appear, and closing resets the type to Purchase.
 */
using TMPro;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class IapPopup : Popup
	{
		#region Public Fields
		[SerializeField]
		protected LocalizationKey _loadingTextId;
		[SerializeField]
		protected LocalizationKey _errorTextId;
		[SerializeField]
		protected LocalizationKey _restoreTextId;
		[SerializeField]
		protected LocalizationKey _purchaseTextId;
		[SerializeField]
		protected LocalizationKey _buttonTextId;

		[SerializeField]
		protected LocalizationKey _restoreFailedId;
		#endregion Public Fields

		private IapPopupType _type;

		public void ShowErrorPopup()
		{
			_type = IapPopupType.Error;
			PopupView.ShowPopup<IapPopup>(false, false);
		}

		protected override PopupUiDisplay GetDisplayUiElements()
		{
			// Only the error type gets a main button. Any other type shows just the message until
			// UpdatePopup turns the button on.
			return PopupUiDisplay.Message | (_type == IapPopupType.Error ? PopupUiDisplay.MainButton : (PopupUiDisplay)0);
		}

		protected override void OnShow()
		{
			_messageTextUI.text = _type == IapPopupType.Error ? SingletonMB<LocalizationManager>.instance.GetLocalizedString(_errorTextId) : SingletonMB<LocalizationManager>.instance.GetLocalizedString(_loadingTextId);
			_mainBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_buttonTextId);
		}

		public void UpdatePopup(IapPopupType type)
		{
			string text = "";
			// A type without a case leaves the message empty.
			switch (type)
			{
				case IapPopupType.Purchase:
					text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_purchaseTextId);
					break;
				case IapPopupType.Restore:
					text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_restoreTextId);
					break;
				case IapPopupType.Error:
					text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_errorTextId);
					break;
				case IapPopupType.RestoreFailed:
					text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_restoreFailedId);
					break;
			}
			_messageTextUI.text = text;
			_mainButton.gameObject.SetActive(true);
		}

		public override void OnClose()
		{
			// After this reset, a popup opened after an error goes back to the loading text with
			// no button, unless ShowErrorPopup is called again.
			_type = IapPopupType.Purchase;
		}
	}
}

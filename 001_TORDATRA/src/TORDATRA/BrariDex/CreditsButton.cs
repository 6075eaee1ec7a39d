/*
 * On click, shows a simple popup listing the serialized names with a localized close label, and
 * when the button sits inside a popup, queues the settings popup to return after the credits
 * close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class CreditsButton : ButtonController
	{
		[SerializeField]
		private LocalizationKey _closeTextId = LocalizationKey.BP_Close;
		[SerializeField]
		[TextArea]
		private string _names;
		[SerializeField]
		private bool _isInPopup;

		protected override void Awake()
		{
			base.Awake();

			// Added after base.Awake, so the click sound listener runs before the popup opens.
			_button.onClick.AddListener(OnPressed);
		}

		private void OnPressed()
		{
			LocalizationManager.instance.GetLocalizedString(_closeTextId);
			ShowPopup();
		}

		private void ShowPopup()
		{
			// The close label is looked up on each press, so it follows the current language.
			var closeText = LocalizationManager.instance.GetLocalizedString(_closeTextId);

			PopupView.ShowSimplePopup(null, _names, closeText);

			if (_isInPopup)
			{
				// Go back to settings popup when the credit popup is closed
				PopupView.QueuePopup(PopupView.GetPopup<SettingsPopup>(false));
			}
		}
	}
}

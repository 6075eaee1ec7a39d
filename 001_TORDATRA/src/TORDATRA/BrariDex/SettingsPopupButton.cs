/*
 * Button that plays its click sound and then shows the settings popup through PopupView.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class SettingsPopupButton : ButtonController
	{
		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(ShowSettingsPopup);
		}

		private void ShowSettingsPopup()
		{
			PopupView.ShowPopup<SettingsPopup>(false, false);
		}
	}
}

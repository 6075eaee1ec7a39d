/*
 * Button that, after its click sound, shows the daily gift popup of type T through PopupView.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class DailyGiftButton<T> : ButtonController where T : DailyGiftPopup
	{
		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(ShowPopup);
		}

		protected virtual void ShowPopup()
		{
			PopupView.ShowPopup<T>(true, false);
		}
	}
}

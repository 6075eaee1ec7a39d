/*
 * Button that deactivates itself on enable, and whenever AdsManager reports ads being disabled,
 * once the no-ads purchase has been made.
 */
using UnityEngine;
using UnityEngine.UI;
using Helpers;

namespace TORDATRA.BrariDex
{
	public class NoAdsButton : ButtonController
	{
		[SerializeField]
		private string _noAdsShopItemId;

		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(ShowNoAds);

			AdsManager.instance.onAdsDisabled += Refresh;
		}

		private void OnEnable()
		{
			Refresh();
		}

		private void ShowNoAds()
		{
        }

		/// <summary>
		/// Only ever hides the button; nothing here turns it back on.
		/// </summary>
		private void Refresh()
		{
			if (AdsManager.instance.hasBoughtNoAds)
			{
				gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Button that starts a currency rewarded video on click and labels itself with the reward amount,
 * such as "+50" for 50, refreshing that label at Start and whenever a skin is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class RewardedVideoButton : ButtonController
	{
		[SerializeField]
		private Text _amountText;

		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(Callback);
		}

		private void Start()
		{
			UpdatePriceText();

			SkinManager.onSkinUnlocked += SkinManager_onSkinUnlocked;
		}

		private void OnDestroy()
		{
			SkinManager.onSkinUnlocked -= SkinManager_onSkinUnlocked;
		}

		void SkinManager_onSkinUnlocked(SkinData unlockedSkin, bool isGacha)
		{
			UpdatePriceText();
		}
		
		/// <summary>
		/// Without an assigned _amountText, only the click behaviour remains.
		/// </summary>
		private void UpdatePriceText()
		{
			if (_amountText != null)
			{
				_amountText.text = string.Format("+{0}", AdsManager.instance.rewardedVideoCurrency);
			}
		}

		protected virtual void Callback()
		{
			AdsManager.instance.ShowCurrencyRewardedVideo(null);
		}
	}
}

/*
 * Shows a currency reward as a popup without a title. The amount set beforehand is put into a
 * localized format string, and the main button gets its own localized label.
 */
using TMPro;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class CurrencyPopup : Popup
	{
		#region Properties
		[SerializeField]
		protected LocalizationKey _rewardTextId;

		[SerializeField]
		protected string _rewardTextIdStr;
		protected LocalizationKeyHolder rewardTextId { get { return new LocalizationKeyHolder(_rewardTextId, _rewardTextIdStr); } }

		[SerializeField]
		protected LocalizationKey _buttonTextId;
		protected string _format;

		protected int _currencyAmount;

		#endregion Properties

		public void SetAmount(int amount)
		{
			_currencyAmount = amount;
		}

		protected virtual string Format()
		{
			// The localized format is fetched once and cached, so later shows reuse it even when
			// the amount changes. With a format "+{0}" and an amount of 50, the message reads
			// "+50".
			if (_format == null)
			{
				_format = SingletonMB<LocalizationManager>.instance.GetLocalizedString(rewardTextId);
			}
			return string.Format(_format, _currencyAmount);
		}

		protected override PopupUiDisplay GetDisplayUiElements()
		{
			return PopupUiDisplay.NoTitle;
		}

		protected override void OnShow()
		{
			_messageTextUI.text = Format();
			_mainBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_buttonTextId);
		}
	}
}

/*
 * Lists every daily-gift reward as a row instantiated under a layout parent, and labels the main
 * button by whether a gift is due now. Pressing the button claims the gift only when the button
 * carries the claim label. Closing destroys the rows, so the next show builds a fresh list.
 */
using TMPro;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class DailyGiftPopup : Popup
	{
		#region Properties
		[SerializeField]
		protected LocalizationKey _titleTextId;
		[SerializeField]
		protected LocalizationKey _descriptionTextId;
		[SerializeField]
		protected LocalizationKey _buttonTextId;

		[SerializeField]
		protected LocalizationKey _closeButtonTextId;

		[SerializeField]
		protected DailyGiftItem _dailyGiftItemPrefab;
		[SerializeField]
		protected Transform _verticalLayoutGroup;
		protected DailyGiftItem[] _items;
		#endregion Properties

		protected override PopupUiDisplay GetDisplayUiElements()
		{
			return PopupUiDisplay.SingleButton;
		}

		protected override void OnShow()
		{
			_titleTextUI.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_titleTextId);
			_messageTextUI.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_descriptionTextId);
			if (DailyGiftManager.instance.ShouldReceiveDailyGift())
			{
				_mainBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_buttonTextId);
			}
			else
			{
				_mainBtnText.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_closeButtonTextId);
			}

			_items = new DailyGiftItem[DailyGiftManager.instance.dailyGiftRewards.Length];
			int currentRewardStep = DailyGiftManager.instance.GetCurrentRewardStep();
			for (int i = 0; i < _items.Length; i++)
			{
				_items[i] = Instantiate(_dailyGiftItemPrefab, _verticalLayoutGroup);
				// Days are numbered from 1, and the current reward step is shifted by one to match
				// that numbering, so step 0 marks the row of day 1.
				_items[i].SetParameters(i + 1, DailyGiftManager.instance.dailyGiftRewards[i], currentRewardStep + 1, DailyGiftManager.instance.GetTimeSpanUntilNextReward());
			}

			_verticalLayoutGroup.gameObject.SetActive(true);
		}
		public override void OnMainButtonPressed()
		{
			// The claim decision rests on the label set in OnShow. While the close label is
			// showing, pressing gives no reward.
			if (_mainBtnText.text == SingletonMB<LocalizationManager>.instance.GetLocalizedString(_buttonTextId))
			{
				DailyGiftManager.instance.GiveReward(1);
			}
		}
		public override void OnClose()
		{
			foreach (var item in _items)
			{
				Destroy(item.gameObject);
			}
			_items = null;
		}
		
	}
}

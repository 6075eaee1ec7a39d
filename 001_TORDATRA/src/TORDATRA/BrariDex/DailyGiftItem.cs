/*
 * Fills one row of the daily-gift list with a localized day label carrying the day number, and
 * with the reward amount when the reward is a currency reward. In this base class both overloads
 * write the same texts, and overrides can use the extra arguments of the second overload.
 */
using System;
using TMPro;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class DailyGiftItem : MonoBehaviour
	{
        #region Properties
        [SerializeField]
		protected TextMeshProUGUI _dayText;
		[SerializeField]
		protected int _formatLocalizationId;

		[SerializeField]
		protected TextMeshProUGUI _currencyText;

		#endregion Properties

		public virtual void SetParameters(int day, DailyGiftReward reward, bool isToday)
		{
			if(_dayText != null)
			{
				var format = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_formatLocalizationId);
				// The localized text is used as a composite format whose {0} receives the day, so
				// day 3 with "Day {0}" gives "Day 3".
				_dayText.text = string.Format(format, day);
			}

			CurrencyReward currencyReward = null;
			if (_currencyText != null)
			{
				// Rewards of any other type leave the currency text as it was.
				currencyReward = reward as CurrencyReward;
				if (currencyReward != null)
				{
					_currencyText.text = currencyReward.amount.ToString();
				}
			}
		}

		public virtual void SetParameters(int day, DailyGiftReward reward, int currentDayReward, TimeSpan timeSpanUntilReward)
        {
            if (_dayText != null)
            {
                var format = SingletonMB<LocalizationManager>.instance.GetLocalizedString(_formatLocalizationId);
                _dayText.text = string.Format(format, day);
            }

            CurrencyReward currencyReward = null;
            if (_currencyText != null)
            {
                currencyReward = reward as CurrencyReward;
                if (currencyReward != null)
                {
                    _currencyText.text = currencyReward.amount.ToString();
                }
            }
        }
    }
}

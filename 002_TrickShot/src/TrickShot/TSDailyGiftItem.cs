/*
 * Fills one day's cell of the daily gift calendar. SetParameters writes the localized day label
 * and the reward amount, from a CurrencyReward or a TSSecretGiftReward, and keeps that amount for
 * GetCurrencyReward. It then compares the cell's day with the current reward day and the time left
 * to choose colors and whether the amount or the taken icon shows. A secret reward whose skin is
 * still locked finally replaces the amount with the skin's sprite and name and reports zero.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using TORDATRA.BrariDex;

namespace TrickShot
{
    public class TSDailyGiftItem : DailyGiftItem
    {
        [SerializeField] Image _coinIcone;
        [SerializeField] GameObject _rewardAmount;
        [SerializeField] GameObject _rewardTakenIcon;

        [Header("Colors")]
        [SerializeField] private Color _pastTextColor;
        [SerializeField] private Color _notPastColor = Color.white;
        [SerializeField] private Color _notPastTextColor;

        [Header("Background")]
        [SerializeField] private Image _dailyGiftItemBackground;
        [SerializeField] private Color _pastColor;

        [Header("Secret")]
        [SerializeField] private GameObject _secretObject;
        [SerializeField] private TextMeshProUGUI _secretText;
        [SerializeField] private Image _secretObjectImage;
        [SerializeField] private Image _secretObjectBackground;

        /// <summary>
        /// Not reset when SetParameters starts, so a reward of neither handled type, or a missing
        /// _currencyText, leaves the amount from an earlier call.
        /// </summary>
        private int _currencyReward;

        public int GetCurrencyReward() {
            return _currencyReward;
        }
        
        public override void SetParameters(int day, DailyGiftReward reward, int currentDayReward, TimeSpan timeSpanUntilReward)
        {
            // Hidden first so a cell reused for a non-secret reward does not keep the secret
            // display from an earlier call.
            _secretObject.SetActive(false);

            if (_dayText != null)
            {
                string localizedString = LocalizationManager.instance.GetLocalizedString(_formatLocalizationId);
                _dayText.text = String.Format(localizedString, day);
            }

            CurrencyReward currencyReward = null;
            if (_currencyText != null)
            {
                if ((currencyReward = reward as CurrencyReward) != null)
                {
                    _currencyText.text =  "+ " + currencyReward.amount;
                    _currencyReward = currencyReward.amount;
                }
            }

            // Runs after the currency check, so for a TSSecretGiftReward its amount is what ends
            // up shown and stored.
            TSSecretGiftReward secretGiftReward = reward as TSSecretGiftReward;
            if (_currencyText != null && secretGiftReward != null)
            {
                _currencyText.text = "+ " + secretGiftReward.amount.ToString();
                _currencyReward = secretGiftReward.amount;
            }

            // Later days are not ready. The current day is ready when no time remains, and not
            // ready while 0 < time left < 1 day. Everything else counts as taken: earlier days,
            // and the current day with a day or more left. For example, with current day 3, day 3
            // with 2 h left is not ready, day 3 with zero left is ready, and day 2 is taken.
            if (day > currentDayReward)
            {
                SetNotPastBackground();
                SetRewardNotReadyElements();
            }
            else if (day == currentDayReward && timeSpanUntilReward <= TimeSpan.Zero)
            {
                SetPastBackground();
                SetRewardReadyElements();
            }
            else if (day == currentDayReward && timeSpanUntilReward > TimeSpan.Zero && timeSpanUntilReward < TimeSpan.FromDays(1))
            {
                SetNotPastBackground();
                SetRewardNotReadyElements();
            }
            else
            {
                SetPastBackground();
                SetRewardTakenElements();
            }

            // Runs after the state branch, so it overrides the amount and taken-icon visibility
            // chosen there but keeps that branch's colors.
            if(secretGiftReward != null && !secretGiftReward.IsSecretRewardUnlocked())
            {
                _rewardAmount.SetActive(false);
                _rewardTakenIcon.SetActive(false);
                _secretObject.SetActive(true);

                // Requires skinToUnlock to be an FCSkinData; otherwise the cast yields null and
                // reading sprite throws.
                _secretObjectImage.sprite = (secretGiftReward.skinToUnlock as FCSkinData).sprite; 
                _secretText.text = (secretGiftReward.skinToUnlock as FCSkinData).skinName; 
                // Zero tells GetCurrencyReward callers there is no currency in a locked secret
                // cell.
                _currencyReward = 0;
            }
        }

        private void SetPastBackground()
        {
            // Uses the references without null checks, so all five must be assigned in the
            // inspector.
            _dailyGiftItemBackground.color = _pastColor;
            _dayText.color = _pastTextColor;
            _currencyText.color = _pastTextColor;
            _secretObjectBackground.color = _pastTextColor;
            _secretText.color = _pastTextColor;
        }

        private void SetNotPastBackground()
        {
            _dailyGiftItemBackground.color = _notPastColor;
            _dayText.color = _notPastTextColor;
            _currencyText.color = _notPastTextColor;
            _secretObjectBackground.color = _notPastTextColor;
            _secretText.color = _notPastTextColor;
        }

        private void SetRewardTakenElements()
        {
            _rewardAmount.SetActive(false);
            _rewardTakenIcon.SetActive(true);
        }

        private void SetRewardReadyElements()
        {
            _rewardAmount.SetActive(true);
            _rewardTakenIcon.SetActive(false);
        }

        private void SetRewardNotReadyElements()
        {
            _rewardAmount.SetActive(true);
            _rewardTakenIcon.SetActive(false);
        }
    }
}

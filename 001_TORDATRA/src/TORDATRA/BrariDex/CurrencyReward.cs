/*
 * Reward asset that shows a currency popup for the configured amount times the multiplier, then
 * plays an optional sound. For example, an amount of 50 with multiplier 2 shows 100.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "CurrencyDailyReward", menuName = "Daily Reward/Currency", order = 1)]
    public class CurrencyReward : DailyGiftReward
    {
        public int amount => _amount;

        [SerializeField] private int _amount;
        [SerializeField] private string _sound;
        [SerializeField] private bool _affectsDisplayedCurrency = true;

        public override void GiveReward(int step, int multiplier = 1)
        {
            var currencyPopup = PopupView.GetPopup<CurrencyPopup>(false);
            currencyPopup.SetAmount(_amount * multiplier);
            PopupView.QueuePopup(currencyPopup, false);
            // A null or empty sound name skips playback.
            if (!string.IsNullOrEmpty(_sound))
            {
                SingletonMB<SoundManager>.instance.PlaySfx(_sound);
            }
        }
    }
}

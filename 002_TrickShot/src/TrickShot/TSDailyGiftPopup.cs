using System;
using TORDATRA.BrariDex;

namespace TrickShot
{
    /// <summary>
    /// The daily gift popup; a claim raises onReward with today's row, from which the coins fly to
    /// the wallet, unless the day's reward pays its coins through its own popup.
    /// </summary>
    public class TSDailyGiftPopup : DailyGiftPopup
    {
        public static event Action<TSDailyGiftItem, int> onReward;

        public override void OnMainButtonPressed()
        {
            // Same test as the base claim; the row is read before the claim moves the step on.
            if (_mainBtnText.text == LocalizationManager.instance.GetLocalizedString(_buttonTextId))
            {
                int step = DailyGiftManager.instance.GetCurrentRewardStep();
                TSDailyGiftItem item = _items[step] as TSDailyGiftItem;

                base.OnMainButtonPressed();

                // A currency day is paid by the coin popup that its reward queues; the row's coins
                // fly only for the other days, so each day is paid once.
                if (onReward != null && !(DailyGiftManager.instance.dailyGiftRewards[step] is CurrencyReward))
                {
                    onReward(item, 1);
                }
            }
        }
    }
}

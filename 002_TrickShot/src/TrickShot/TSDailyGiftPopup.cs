using System;
using TORDATRA.BrariDex;

namespace TrickShot
{
    /// <summary>
    /// The daily gift popup; a claim raises onReward with today's row, from which the coins fly to
    /// the wallet.
    /// </summary>
    public class TSDailyGiftPopup : DailyGiftPopup
    {
        public static event Action<TSDailyGiftItem, int> onReward;

        public override void OnMainButtonPressed()
        {
            // Same test as the base claim; the row is read before the claim moves the step on.
            if (_mainBtnText.text == LocalizationManager.instance.GetLocalizedString(_buttonTextId))
            {
                TSDailyGiftItem item = _items[DailyGiftManager.instance.GetCurrentRewardStep()] as TSDailyGiftItem;

                base.OnMainButtonPressed();

                if (onReward != null)
                {
                    onReward(item, 1);
                }
            }
        }
    }
}

/*
 * Reward asset that, when claimed, adds a fixed, inspector-set amount of currency through the
 * StatsManager singleton; the read-only amount property exposes that same value for display.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "CurrencyFortuneWheelReward", menuName = "Fortune Wheel/Currency Reward", order = 1)]
    public class CurrencyFortuneWheelReward : FortuneWheelReward
    {
        [SerializeField]
        protected int _amount = 0;

        public int amount
        {
            get
            {
                return _amount;
            }
        }

        public override void Claim()
        {
            SingletonMB<StatsManager>.instance.AddCurrency(_amount);
        }
    }
}

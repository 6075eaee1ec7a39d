using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "MultipliableCurrencyWheelReward", menuName = "Fortune Wheel/Multipliable Currency Reward", order = 1)]
    public class MultipliableCurrencyWheelReward : FortuneWheelReward
    {
        /// <summary>
        /// These public fields are written at runtime by the wheel, so their values change on the
        /// reward object itself.
        /// </summary>
        public int firstMultiplierIndex = 0;
        public int currencyAmount = 0;
        public int multiplierAmount = 0;

        public int totalAmount
        {
            get
            {
                // A multiplier of zero or less counts as 1: 50 with 0 gives 50, and 50 with 3
                // gives 150.
                return currencyAmount * ((multiplierAmount > 0) ? multiplierAmount : 1);
            }
        }

        /// <summary>
        /// A multiplier pays what it adds to the coins that the first spin has already paid, so the
        /// two spins pay the product.
        /// </summary>
        public override void Claim()
        {
            SingletonMB<StatsManager>.instance.AddCurrency(multiplierAmount > 0 ? totalAmount - currencyAmount : totalAmount);
        }
    }
}

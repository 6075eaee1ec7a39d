/*
 * Two-spin wheel definition: the first spin draws a currency amount and the second draws a
 * multiplier. The combined reward list puts currency rewards first and multipliers after them.
 * Clear builds that list once and stamps each currency reward with the index where multipliers
 * start, which the wheel's view reads to split the slices. OnSpin remembers the first draw and
 * copies its amount into the drawn multiplier, so the multiplier's Claim pays only the extra: 100
 * coins and then x3 pay 100, then 300 - 100 = 200.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "MultipliedCurrencyWheel", menuName = "Fortune Wheel/Multiplied Currency Wheel", order = 1)]
    public class MultipliedCurrencyWheel : FortuneWheel
    {
        protected FortuneWheelReward[] _rewards = null;


        [SerializeField]
        protected MultipliableCurrencyWheelReward[] _currencyRewards = null;
        [SerializeField]
        protected MultipliableCurrencyWheelReward[] _multiplierRewards = null;
        protected MultipliableCurrencyWheelReward _lastReward = null;
        public override void Clear()
        {
            base.Clear();

            //Fill reward list
            if (_rewards == null)
            {
                _rewards = new FortuneWheelReward[_currencyRewards.Length + _multiplierRewards.Length];

                //Fill currency rewards & first multiplier index
                for (int c = 0; c < _currencyRewards.Length; c++)
                {
                    //Fill first multiplier index
                    _currencyRewards[c].firstMultiplierIndex = _currencyRewards.Length;
                    _rewards[c] = _currencyRewards[c];
                }

                //Fill multiplier rewards
                for (int m = 0; m < _multiplierRewards.Length; m++)
                {
                    _rewards[_currencyRewards.Length + m] = _multiplierRewards[m];
                }
            }

            _lastReward = null;
        }

        public override IList<FortuneWheelReward> GetAvailableRewards()
        {
            return _rewards;
        }

        protected override FortuneWheelReward OnSpin()
        {
            //First spin 
            if (!isBonusSpinDone)
            {
                MultipliableCurrencyWheelReward r = RandomPicker.Pick(_currencyRewards);
                _lastReward = r;
                return r;
            }
            else
            {
                //Second spin
                MultipliableCurrencyWheelReward r = RandomPicker.Pick(_multiplierRewards);
                // This needs a first spin since the last Clear; the amount is written into the
                // shared multiplier asset, replacing whatever an earlier round left there.
                r.currencyAmount = _lastReward.currencyAmount;
                return r;
            }
        }
    }
}

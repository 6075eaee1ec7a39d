/*
 * Reward asset that, when claimed, adds its inspector-set XP amount through the ProgressionManager
 * singleton; the amount property exposes that value for display.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "XpFortuneWheelReward", menuName = "Fortune Wheel/XP Reward", order = 1)]
    public class XpFortuneWheelReward : FortuneWheelReward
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
            SingletonMB<ProgressionManager>.instance.AddXp(_amount);
        }
    }
}

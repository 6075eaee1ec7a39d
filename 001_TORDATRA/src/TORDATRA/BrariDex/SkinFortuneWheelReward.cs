/*
 * Reward asset tied to one skin: it reports whether that skin is already unlocked, which lets
 * wheels leave it out, and claiming it unlocks the skin through the SkinManager singleton.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "SkinFortuneWheelReward", menuName = "Fortune Wheel/Skin Reward", order = 1)]
    public class SkinFortuneWheelReward : FortuneWheelReward
    {
        [SerializeField]
        protected SkinData _skin = null;

        public bool isSkinUnlocked
        {
            get
            {
                return _skin.isUnlocked;
            }
        }

        public SkinData skin
        {
            get
            {
                return _skin;
            }
        }

        public override void Claim()
        {
            SingletonMB<SkinManager>.instance.UnlockSkin(_skin, true);
        }
    }
}

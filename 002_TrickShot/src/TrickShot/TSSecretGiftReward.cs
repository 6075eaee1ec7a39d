using TORDATRA.BrariDex;

namespace TrickShot
{
    /// <summary>
    /// A daily gift whose secret skin is given once; once the skin is owned, the day shows and pays
    /// its amount of coins.
    /// </summary>
    public class TSSecretGiftReward : SpecialEventGiftReward
    {
        public int amount;

        public bool IsSecretRewardUnlocked()
        {
            return skinToUnlock.isUnlocked;
        }

        /// <summary>
        /// Gives the skin once, while it is not owned; the special event's gift keeps its flag to itself.
        /// </summary>
        public override void GiveReward(int step, int multiplier = 1)
        {
            if (!IsSecretRewardUnlocked())
            {
                UnlockSkinAndGoToStore();
            }
        }
    }
}

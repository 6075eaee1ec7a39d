using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// Base for wheel assets: Spin picks a reward through OnSpin, claims it and marks the bonus
    /// spin as done; Clear resets that mark.
    /// </summary>
    public abstract class FortuneWheel : ScriptableObject
    {
        protected bool isBonusSpinDone = false;

        public virtual void Clear()
        {
            isBonusSpinDone = false;
        }

        public abstract IList<FortuneWheelReward> GetAvailableRewards();

        public FortuneWheelReward Spin()
        {
            var reward = OnSpin();
            reward.Claim();
            isBonusSpinDone = true;

            return reward;
        }

        protected abstract FortuneWheelReward OnSpin();
    }
}

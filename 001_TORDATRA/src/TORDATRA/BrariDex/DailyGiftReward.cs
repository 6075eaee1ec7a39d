using UnityEngine;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// One entry in the daily cycle; GiveReward gets the step index and a multiplier.
    /// </summary>
    public abstract class DailyGiftReward : ScriptableObject
    {
        public abstract void GiveReward(int step, int multiplier = 1);
    }
}

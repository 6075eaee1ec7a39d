/*
 * Abstract reward asset that carries a selection weight (default 1) for weighted wheels and a base
 * Claim that only plays an optional claim sound; the concrete rewards override Claim to grant what
 * they give.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public abstract class FortuneWheelReward : ScriptableObject
    {
        [SerializeField]
        AudioClip _claimedRewardAudioClip = null;
        
        public float weight
        {
            get
            {
                return _weight;
            }
        }

        public virtual void Claim()
        {
            if (_claimedRewardAudioClip != null)
            {
                SingletonMB<SoundManager>.instance.PlaySfx(_claimedRewardAudioClip);
            }
        }

        [SerializeField]
        protected float _weight = 1f;
    }
}

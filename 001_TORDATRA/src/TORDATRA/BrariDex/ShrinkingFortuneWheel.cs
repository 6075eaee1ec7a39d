/*
 * Wheel definition whose slices disappear as they are won. Clear rebuilds the list from every
 * currency and XP reward plus one still-locked skin. Each OnSpin then draws by weight and removes
 * the drawn reward, so within a round no reward repeats until the next Clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "ShrinkingFortuneWheel", menuName = "Fortune Wheel/Shrinking Fortune Wheel", order = 1)]
    public class ShrinkingFortuneWheel : FortuneWheel
    {
        [SerializeField]
        protected CurrencyFortuneWheelReward[] _currencyRewards = null;
        [SerializeField]
        protected XpFortuneWheelReward[] _xpRewards = null;
        [SerializeField]
        protected List<SkinFortuneWheelReward> _skinRewards = null;

        protected List<FortuneWheelReward> _currentRewards = null;
        protected HashSet<int> _pickedIndices = new HashSet<int>();

        public override void Clear()
        {
            base.Clear();

            FillRewards();
        }

        public override IList<FortuneWheelReward> GetAvailableRewards()
        {
            return _currentRewards;
        }

        protected virtual void FillRewards()
        {
            if (_currentRewards == null)
            {
                _currentRewards = new List<FortuneWheelReward>();
            }
            _currentRewards.Clear();

            //Currency rewards
            foreach (var r in _currencyRewards)
            {
                _currentRewards.Add(r);
            }

            //XP rewards
            foreach (var r in _xpRewards)
            {
                _currentRewards.Add(r);
            }

            // Skins are filtered by their current unlock state, so a skin unlocked since the last
            // fill is not offered again.
            var notUnlockSkinIndices = new List<int>();
            for (int s = 0; s < _skinRewards.Count; s++)
            {
                if (_skinRewards[s].isSkinUnlocked == false)
                {
                    notUnlockSkinIndices.Add(s);
                }
            }

            //Add one random skin, if there is none left add an XP reward instead
            if (notUnlockSkinIndices.Count > 1) //Pick a random skin
            {
                // With several locked skins, one of them is chosen at random; with exactly one,
                // that one is added.
                _pickedIndices.Clear();
                var pickedIndex = UnityEngine.Random.Range(0, notUnlockSkinIndices.Count);
                while (_pickedIndices.Contains(pickedIndex))
                {
                    pickedIndex = UnityEngine.Random.Range(0, notUnlockSkinIndices.Count);
                }
                _pickedIndices.Add(pickedIndex);
                _currentRewards.Add(_skinRewards[notUnlockSkinIndices[pickedIndex]]);
            }
            else if (notUnlockSkinIndices.Count == 1) //Only one skin left, add it
            {
                _currentRewards.Add(_skinRewards[notUnlockSkinIndices[0]]);
            }
            else //No skins left to be unlocked, add more XP reward
            {
                // With no locked skin left, the second XP reward fills the slot again, so
                // _xpRewards needs at least two entries, and the list then holds that reward
                // twice.
                _currentRewards.Add(_xpRewards[1]);
            }
        }

        protected override FortuneWheelReward OnSpin()
        {
            int index;
            // Each reward's weight is its pick weight; removing the winner afterwards means it
            // cannot be drawn again before the next Clear.
            WeightedPicker.Pick(_currentRewards, (int i, IList<FortuneWheelReward> rewards) =>
            {
                return rewards[i].weight;
            }, out index);

            var reward = _currentRewards[index];
            _currentRewards.RemoveAt(index);

            return reward;
        }
    }
}

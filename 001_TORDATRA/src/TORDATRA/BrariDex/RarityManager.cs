/*
 * Maps each skin rarity to a display color and a localization key, held in a scene-wide singleton
 * that is set up through an inspector array. Both lookups scan that array in order and return the
 * first matching entry. When nothing matches, the color lookup falls back to white and the key
 * lookup to the invalid key.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{

    public class RarityManager : SingletonMB<RarityManager>
    {
        /// <summary>
        /// Duplicate rarities may be listed, but only the first entry for a rarity is ever
        /// returned.
        /// </summary>
        [SerializeField] private SkinRarityProperties[] _rarityProperties;

        [System.Serializable]
        public struct SkinRarityProperties
        {
            public SkinRarity rarity;
            public Color color;
            public LocalizationKey localizationKey;
        }

        public Color GetRarityColor(SkinRarity rarity)
        {
            if (_rarityProperties == null || _rarityProperties.Length == 0)
            {
                return Color.white;
            }
            foreach (var item in _rarityProperties)
            {
                if (item.rarity == rarity)
                {
                    return item.color;
                }
            }
            return Color.white;
        }

        /// <summary>
        /// Returns LocalizationKey.__Invalid (-1) as a "not found" value; callers must check for it
        /// before localizing.
        /// </summary>
        public LocalizationKey GetRarityLocalizationKey(SkinRarity rarity)
        {
            if (_rarityProperties == null || _rarityProperties.Length == 0)
            {
                return LocalizationKey.__Invalid;
            }
            foreach (var item in _rarityProperties)
            {
                if (item.rarity == rarity)
                {
                    return item.localizationKey;
                }
            }
            return LocalizationKey.__Invalid;
        }

    }
}

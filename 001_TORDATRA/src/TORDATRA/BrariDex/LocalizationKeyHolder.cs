/*
 * Serializable key that names a localized string either by an enum value or by a string.
 */
using System;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [Serializable]
    public class LocalizationKeyHolder
    {
        [SerializeField] private LocalizationKey enumKey;
        [SerializeField] private string stringKey;

        public LocalizationKeyHolder(LocalizationKey enumKey, string stringKey)
        {
            this.enumKey = enumKey;
            this.stringKey = stringKey;
        }

        public string GetLocalizedString()
        {
            // NONE selects the string key. Any other enum value wins, and stringKey is ignored.
            if (enumKey == LocalizationKey.NONE)
            {
                return SingletonMB<LocalizationManager>.instance.GetLocalizedString(stringKey);
            }

            return SingletonMB<LocalizationManager>.instance.GetLocalizedString(enumKey);
        }
    }
}

/*
 * Lets a LocalizationManager reference resolve a key holder; the holder does the lookup through
 * the singleton.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public static class LocalizationExtensions
    {
        public static string GetLocalizedString(this LocalizationManager localizationManager, LocalizationKeyHolder keyHolder)
        {
            return keyHolder.GetLocalizedString();
        }

    }
}

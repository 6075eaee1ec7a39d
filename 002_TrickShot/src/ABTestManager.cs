/*
 * Gives each player one weighted-random variant per test key, stores the chosen index in
 * PlayerPrefs so later runs reuse it, then runs that variant's callback and logs a design event
 * named after the stored key.
 */
using System.Linq;
using UnityEngine;
using TORDATRA.BrariDex;

public class ABTestManager : MonoSingleton<ABTestManager>
{
    private const string PREFS_KEY_PREFIX = "ABTest_";

    public void InitABTest(string key, params ABTestVariant[] variants)
    {
        var playerPrefsKey = PREFS_KEY_PREFIX + key;
        // A stored value of -1 means no variant has been picked yet.
        var abIndex = PlayerPrefs.GetInt(playerPrefsKey, -1);

        if (abIndex < 0)
        {
            abIndex = GetRandomVariant(variants);
            PlayerPrefs.SetInt(playerPrefsKey, abIndex);
            Debug.LogFormat("ABTestManager picked {0} variant #{1}: {2} for new player", key, abIndex,
                variants[abIndex].name);
        }
        else
            Debug.LogFormat("ABTestManager picked {0} variant #{1}: {2} for existing player", key, abIndex,
                variants[abIndex].name);

        variants[abIndex].onVariantSelected?.Invoke();

        AnalyticsManager.LogDesignEvent(playerPrefsKey, variants[abIndex].name, 0);
    }

    private int GetRandomVariant(ABTestVariant[] variants)
    {
        var totalWeight = variants.Sum(v => v.weight);
        var randomValue = Random.Range(0f, totalWeight);

        // Cumulative weights pick the index. With weights 1 and 3, the total is 4, and a roll of
        // 2.5 exceeds 1 but not 4, so variant 1 is returned.
        for (var i = 0; i < variants.Length; i++)
            if (randomValue <= variants.Take(i + 1).Sum(v => v.weight))
                return i;

        throw new System.Exception("This function should never reach this point.");
    }
}

/*
 * Serializable record of a name, a float weight and an Action, with no behavior.
 */
using TORDATRA.BrariDex;
using GameAnalyticsSDK;
using System;
using UnityEngine;

[Serializable]
public class ABTestVariant
{
    public float weight;

    public Action onVariantSelected;

    public string name;
}

/*
 * When a skin is applied, this looks up its glasses entry by skin id. A match turns on the
 * SleekRender colorize with that colour, and no match turns colorize off.
 */
using System.Collections.Generic;
using UnityEngine;
using SleekRender;

public class GlassesEffect : SkinEffect
{
    [SerializeField] private List<Glasses> glasses = default;
    [SerializeField] private SleekRenderSettings sleekRenderSettings = default;

    protected override void Apply(FCSkinData skin)
    {
        // Find returns the first match, so if a skin id appears twice the earlier entry is used.
        Glasses glass = glasses.Find(g => g.skinId == skin.id);

        if (glass != null)
        {
            sleekRenderSettings.colorizeEnabled = true;
            sleekRenderSettings.colorize = glass.glassesColor;
        }
        else
        {
            sleekRenderSettings.colorizeEnabled = false;
        }
    }
}

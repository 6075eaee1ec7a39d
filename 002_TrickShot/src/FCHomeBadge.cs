using TORDATRA.BrariDex;
using UnityEngine;

/// <summary>
/// Badge whose display check always returns false, so it never shows.
/// </summary>
public class FCHomeBadge : Badge
{
    protected override bool ShouldDisplay()
    {
        return false;
    }
}

/*
 * Badge that shows its icon when SkinManager allows a gacha roll in the configured pool, and
 * checks again each time the displayed currency changes.
 */
using UnityEngine;
using TORDATRA;
using TORDATRA.BrariDex;


public class GachaBadge : Badge
{
    [SerializeField]
    protected string _pool = "Default";

    private void Awake()
    {
        StatsManager.onDisplayedCurrencyChanged += OnDisplayedCurrencyChanged;
    }

    private void OnDestroy()
    {
        StatsManager.onDisplayedCurrencyChanged -= OnDisplayedCurrencyChanged;
    }

    /// <summary>
    /// The new amount is ignored, because ShouldDisplay asks SkinManager directly.
    /// </summary>
    void OnDisplayedCurrencyChanged(int currency) => Refresh();

    protected override bool ShouldDisplay()
    {
        return SkinManager.instance.CanRollGacha(_pool);
    }
}

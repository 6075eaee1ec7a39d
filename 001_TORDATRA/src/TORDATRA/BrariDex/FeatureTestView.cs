/*
 * Gives a test view a handler that asks the ads manager to buy the no-ads option and logs whatever
 * result its callback reports.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [UsedImplicitly]
    public class FeatureTestView : View
    {
        public void BuyNoAds()
        {
            AdsManager.instance.BuyNoAds((result) =>
                {
                    Debug.LogFormat("Purchase no ads result: {0}", result);
                }, true
            );
        }

        public void RestorePurchase()
        {
        }
    }
}

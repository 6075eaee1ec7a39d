using System;
using System.Collections;
using TORDATRA.BrariDex;
using UnityEngine;

/// <summary>
/// Runs coin flights for views: the coins of a CoinExplodeAndGoToTotal burst from one transform and
/// fly to another.
/// </summary>
public class UIAnimationsManager : SingletonMB<UIAnimationsManager>
{
    /// <summary>
    /// The coins burst from the animation's parent, so that parent is moved to initialPos first;
    /// the coins stay under the view that owns the animation, and land even when initialPos is
    /// unloaded with its scene. onDestinationReached gets each coin's share as it lands, and
    /// callback runs once no coin of the animation is in flight.
    /// </summary>
    public void LaunchAnimation(CoinExplodeAndGoToTotal anim, int amount, Transform initialPos, Transform endPos, Action callback, Action<int> onDestinationReached)
    {
        anim.transform.parent.position = initialPos.position;
        StartCoroutine(Launch(anim.LaunchExplosion(amount, endPos, onDestinationReached), callback));
    }

    private IEnumerator Launch(IEnumerator flight, Action callback)
    {
        yield return StartCoroutine(flight);
        callback?.Invoke();
    }
}

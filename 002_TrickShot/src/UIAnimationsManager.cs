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
    /// The coins burst from the animation's parent, so the animation is moved under initialPos
    /// first; it stays there until the next launch. onDestinationReached gets each coin's share as
    /// it lands, and callback runs once no coin of the animation is in flight.
    /// </summary>
    public void LaunchAnimation(CoinExplodeAndGoToTotal anim, int amount, Transform initialPos, Transform endPos, Action callback, Action<int> onDestinationReached)
    {
        anim.transform.SetParent(initialPos, false);
        StartCoroutine(Launch(anim.LaunchExplosion(amount, endPos, onDestinationReached), callback));
    }

    private IEnumerator Launch(IEnumerator flight, Action callback)
    {
        yield return StartCoroutine(flight);
        callback?.Invoke();
    }
}

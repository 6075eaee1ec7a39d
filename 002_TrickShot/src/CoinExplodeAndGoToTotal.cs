/*
 * Plays a sound, then spawns up to maxNbCoins pooled copies of its own object in a jittered ring
 * around its parent's origin. Each copy flies outward, then moves to a target while shrinking and
 * fading, and reports one coin value when the fade ends. LaunchExplosion enqueues every coin's
 * value at spawn and counts the coins in flight. ArriveToTotal dequeues one value per landing and
 * decrements the count. The coroutine finishes once the count reaches zero. All tweens use
 * unscaled time (SetUpdate(true)), so they also play while the game's time scale is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinExplodeAndGoToTotal : MonoBehaviour
{
    public Transform totalTarget;

    private int nbCoinsFlying = 0;
    public int maxNbCoins = 150;
    public float explosionDistanceMin = 40f;
    public float explosionDistanceMax = 60f;
    public float explosionTimeMin = .5f;
    public float explosionTimeMax = 1f;
    public float goToTotalTime = 1f;

    public AudioClip coinExplosionSnd;

    private Queue<int> coinsValues = new Queue<int>();

    public IEnumerator LaunchExplosion(int earnedCoins)
    {
        // Default route: coins fly to totalTarget and each share is passed to
        // GameManager.EarnCoins.
        return LaunchExplosion(earnedCoins, totalTarget, value => GameManager.instance.EarnCoins(value));
    }

    /// <summary>
    /// The same flight to any target: onCoinArrived gets each coin's share as it lands, the shares
    /// summing to earnedCoins.
    /// </summary>
    public IEnumerator LaunchExplosion(int earnedCoins, Transform target, Action<int> onCoinArrived)
    {
        TORDATRA.BrariDex.SingletonMB<TORDATRA.BrariDex.SoundManager>.instance.PlaySfx(coinExplosionSnd);

        // Caps the number of sprites: 400 earned gives 150 coins. With 0 earned nothing spawns,
        // and the wait loop below exits at once.
        int nbCoins = Mathf.Min(earnedCoins, maxNbCoins);

        int currentValue = 0;
        for (int i = 0; i < nbCoins; i++)
        {
            // Slot i of nbCoins, shifted by up to ±0.4 of a slot, keeps the ring even but not
            // rigid.
            float angle = 2 * Mathf.PI * (i + UnityEngine.Random.Range(-0.4f, 0.4f)) / nbCoins;
            Vector2 explosionDirection = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

            Transform createdCoin = GameObjectPooler.Get(gameObject).transform;
            createdCoin.SetParent(transform.parent);
            createdCoin.localPosition = Vector3.zero;
            CoinExplodeAndGoToTotal ceagtt = createdCoin.GetComponent<CoinExplodeAndGoToTotal>();
            // The clone's copy of this component is removed, so only the original holds the queue
            // and the flying count.
            if (ceagtt != null) Destroy(ceagtt);
            createdCoin.localScale = Vector3.one * .5f;
            createdCoin.GetComponent<Image>().color = Color.white;
            createdCoin.gameObject.SetActive(true);
            // The move is relative to the coin's start, so it bursts outward. Its completion hands
            // the coin to MoveToTotal.
            createdCoin.DOLocalMove(explosionDirection * UnityEngine.Random.Range(explosionDistanceMin, explosionDistanceMax), UnityEngine.Random.Range(explosionTimeMin, explosionTimeMax))
                .SetRelative().OnComplete(() => MoveToTotal(createdCoin, target, onCoinArrived)).SetEase(Ease.OutQuad).SetUpdate(true);
            createdCoin.DOScale(1f, goToTotalTime).SetEase(Ease.OutQuad).SetUpdate(true);

            nbCoinsFlying++;

            int addedValue;
            // All coins but the last carry earnedCoins / nbCoins, and the last takes the
            // remainder. Example: 400 over 150 coins gives 149 coins of 2 (298) plus one of 102,
            // totalling 400.
            if (i < nbCoins - 1)
                addedValue = earnedCoins / nbCoins;
            else
                addedValue = earnedCoins - currentValue;

            coinsValues.Enqueue(addedValue);
            currentValue += addedValue;
        }

        // Holds the caller, such as RewardScreen's claim, until every coin has landed.
        while (nbCoinsFlying > 0)
        {
            yield return null;
        }
    }

    private void MoveToTotal(Transform coin, Transform target, Action<int> onCoinArrived)
    {
        coin.DOMove(target.position, goToTotalTime).SetEase(Ease.InQuad).SetUpdate(true);
        coin.DOScale(.4f, goToTotalTime).SetEase(Ease.InQuad).SetUpdate(true);
        // The fade's completion, not the move's, marks the arrival.
        coin.GetComponent<Image>().DOFade(0f, goToTotalTime).OnComplete(() => ArriveToTotal(coin, onCoinArrived)).SetEase(Ease.InQuad).SetUpdate(true);
    }

    private void ArriveToTotal(Transform coin, Action<int> onCoinArrived)
    {
        // Values leave in landing order, not spawn order, since outward times are random. The
        // remainder goes to whichever coin lands last, and the sum is unchanged.
        onCoinArrived(coinsValues.Dequeue());
        GameObjectPooler.Recycle(coin.gameObject);
        nbCoinsFlying--;

        // Empties the queue once no coins are in flight.
        if (nbCoinsFlying == 0)
            coinsValues.Clear();
    }
}

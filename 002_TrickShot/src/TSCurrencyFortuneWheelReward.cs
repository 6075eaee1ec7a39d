/*
 * Claiming only raises the static onClaim event with the reward's amount; listeners must apply it.
 */
using UnityEngine;
using TORDATRA.BrariDex;

[CreateAssetMenu(fileName = "TSCurrencyFortuneWheelReward", menuName = "TrickShot/Fortune Wheel/Currency Reward")]
public class TSCurrencyFortuneWheelReward : CurrencyFortuneWheelReward
{
    public static event System.Action<int> onClaim;

    public override void Claim()
    {
        onClaim?.Invoke(_amount);
    }
}

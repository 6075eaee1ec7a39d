using UnityEngine;

/// <summary>
/// Names the bonuses of a level: "PERFECT" when the level is finished without a fall.
/// </summary>
public class BonusManager : MonoSingleton<BonusManager>
{
    private const string PERFECT_BONUS = "PERFECT";

    public System.Action<string> OnBonusTriggered;

    private bool hasFallen;

    void Start()
    {
        GameManager.instance.OnDie += OnDie;
        GameManager.instance.OnLevelComplete += OnLevelComplete;
    }

    private void OnDie()
    {
        hasFallen = true;
    }

    private void OnLevelComplete()
    {
        // A skipped level completes without being finished, and earns nothing.
        if (GameManager.instance.finished && !hasFallen && OnBonusTriggered != null)
            OnBonusTriggered(PERFECT_BONUS);
    }
}

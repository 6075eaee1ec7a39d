using TORDATRA.BrariDex;

/// <summary>
/// Runs a level of TrickShot.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>
    /// Credits coins to the balance: the coins of the currency popups and of a run.
    /// </summary>
    public void EarnCoins(int amount)
    {
        StatsManager.instance.AddCurrency(amount);
    }
}

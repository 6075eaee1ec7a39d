using UnityEngine;

/// <summary>
/// A coin of the level. A caught coin is only counted: the run's coins are paid with its reward.
/// </summary>
public class Coin : MonoBehaviour
{
    public void Catch()
    {
        GameManager.instance.nbCoinsCaught++;

        if (GameManager.instance.OnCoinCaught != null)
            GameManager.instance.OnCoinCaught();

        Destroy(gameObject);
    }
}

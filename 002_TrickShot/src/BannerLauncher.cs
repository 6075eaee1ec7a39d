/*
 * Keeps itself alive across scene loads until the cross-promo closes, then shows the ad banner
 * once and destroys itself.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class BannerLauncher : MonoBehaviour
{
    private void OnEnable()
    {
        DontDestroyOnLoad(gameObject);
        TelbetorSdkManager.onCrossPromoClosed += ShowBanner;
    }

    private void OnDisable()
    {
        TelbetorSdkManager.onCrossPromoClosed -= ShowBanner;
    }

    private void ShowBanner()
    {
        AdsManager.instance.ShowBanner();
        Destroy(gameObject);
    }
}

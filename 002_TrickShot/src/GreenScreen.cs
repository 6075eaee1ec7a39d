/*
 * Static flag plus a helper that hides BackgroundContainer and turns the BGGradientImage image
 * plain green.
 */
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

public static class GreenScreen
{
    public static bool enabled;

    public static void SwitchToGreenScreen()
    {
        GameObject.Find("BackgroundContainer").SetActive(false);
        Image image = GameObject.Find("BGGradientImage").GetComponent<Image>();
        image.sprite = null;
        image.color = Color.green;
    }
}

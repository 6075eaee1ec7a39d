using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using TORDATRA.BrariDex;

[RequireComponent(typeof(SplashScreen))]
public class SplashscreenTimer : MonoBehaviour 
{
	float timeAwake;
	// Use this for initialization
	void Awake () 
	{
		// Taken in Awake so the reported time covers loading up to the splash fade.
		timeAwake = Time.realtimeSinceStartup; // This returns the number of seconds that have elapsed since the startup
		GetComponent<SplashScreen>().OnFadeComplete += OnFadeComplete;
	}

     void OnFadeComplete()
    {
        // Rounded to whole seconds; 2.6 s of loading is logged as 3.
        long loadDuration = Mathf.RoundToInt(Time.realtimeSinceStartup - timeAwake);
        AnalyticsManager.LogDesignEvent("LoadingTime", loadDuration);
        GameModesManager.instance.OpenLastGameMode();
    }
}

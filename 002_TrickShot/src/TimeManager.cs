/*
 * Singleton that drives Unity's global time scale through DOTween for slow-motion effects, gated
 * by a persisted player setting. Each tween or instant set first kills earlier tweens tagged with
 * this instance, so only the latest change keeps running. Calls are skipped while slow motion is
 * off unless forced. Reading the setting also starts a one-time analytics log of a stored A/B test
 * value, deferred until analytics is initialized.
 */
using System;
using DG.Tweening;
using UnityEngine;
using TORDATRA.BrariDex;
using TORDATRA.BrariDex.Config;
using Random = System.Random;
using System.Collections;
using Localization;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TORDATRA.BrariDex.Tutorial;

public class TimeManager : MonoSingleton<TimeManager>
{
    private const string SLOW_MOTION_ENABLED_KEY = "SlowMotionEnabled";
    private const string SLOW_MOTION_AB_TEST_KEY = "SlowMotionABTestValue";
    private const float AB_TEST_ENABLED_SHARE = 0.5f;

    /// <summary>
    /// Value that the "ToNormal" helpers return to; at 1.1, normal play runs 10% faster than real
    /// time.
    /// </summary>
    public float referenceTimeScale = 1.1f;
    private static PersistentBool _slowMotionEnabled = new PersistentBool(SLOW_MOTION_ENABLED_KEY, true);
    public static bool slowMotionEnabled {
        get { 
            // A missing key is written as true, so the stored setting exists from the first read
            // on.
            if (!PlayerPrefs.HasKey(SLOW_MOTION_ENABLED_KEY)) 
            {
                _slowMotionEnabled.value = true;
            }
            // Logging hangs off this getter, so the first read (in Awake) starts it, and it
            // depends on the singleton instance existing.
            instance.LogABTestValueWhenGAInitialized();
            return _slowMotionEnabled.value; 
        }
        set { _slowMotionEnabled.value = value; }
    }

    private bool hasLoggedABTestValue = false;
    private void LogABTestValueWhenGAInitialized() 
    {
        if (!hasLoggedABTestValue)
        {
            // The -1 default means no A/B value was stored; 0 logs "False", and any value above 0
            // logs "True".
            int val = PlayerPrefs.GetInt(SLOW_MOTION_AB_TEST_KEY, -1);

            if (val >= 0f) 
            {
                StartCoroutine(LogABTestValueWhenGAInitialized_CR(val > 0));
            }
            else {
                Debug.Log("Version pre or post ab test");
            }

            // Set even when nothing was stored, so the check runs only once per instance.
            hasLoggedABTestValue = true;
        }
    }

    private IEnumerator LogABTestValueWhenGAInitialized_CR(bool abTestValue) 
    {
        yield return new WaitUntil(() => GameManager.hasInitializedGA);
        AnalyticsManager.LogDesignEvent(SLOW_MOTION_ENABLED_KEY, abTestValue.ToString());
    }

    private float timeScale { 
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    private float GetTimeScale()
    {
        return timeScale;
    }

    private void SetTimeScale(float value)
    {
        timeScale = value;
    }

    private void Awake()
    {
        _ = slowMotionEnabled; // also sets persistent value to true so that value is not AB test dependent
    }

    public void TweenTimeScale(float targetValue, float time, float delay = 0f, Ease ease = Ease.Linear, TweenCallback onComplete = null, bool forced = false)
    {
        if (!slowMotionEnabled && !forced)
        {
            return;
        }

        // Killing by this id stops any running tween or sequence, so the new target replaces it
        // instead of fighting it.
        DOTween.Kill(this);
        DOTween.To(GetTimeScale, SetTimeScale, targetValue, time)
               .SetId(this)
               .SetDelay(delay)
               .SetEase(ease)
               .OnComplete(onComplete);
    }

    public void TweenTimeScaleToNormal(float time, float delay = 0f, Ease ease = Ease.Linear, TweenCallback onComplete = null, bool forced = false)
    {
        TweenTimeScale(referenceTimeScale, time, delay, ease, onComplete, forced);
    }

    /// <summary>
    /// Unlike the tween methods, forced defaults to true here, so instant sets ignore the setting
    /// unless the caller passes false.
    /// </summary>
    public void SetTimeScaleInstantly(float targetValue, bool forced = true)
    {
        if (!slowMotionEnabled && !forced)
        {
            return;
        }

        DOTween.Kill(this);
        SetTimeScale(targetValue);
    }

    public void SetTimeScaleInstantlyToNormal()
    {
        SetTimeScaleInstantly(referenceTimeScale);
    }

    public void TweenTimeScaleAndBack(float targetValue, float timeToTarget, float timeAtTarget, float backValue, float backTime, Ease ease = Ease.Linear, bool forced = false)
    {
        if (!slowMotionEnabled && !forced)
        {
            return;
        }

        DOTween.Kill(this);
        // Example: (0.2, 0.1, 0.5, 1.1, 0.3) eases to 0.2 over 0.1, holds for 0.5, then eases back
        // to 1.1 over 0.3.
        Sequence seq = DOTween.Sequence().SetId(this);
        seq.Append(DOTween.To(GetTimeScale, SetTimeScale, targetValue, timeToTarget).SetEase(ease));
        seq.AppendInterval(timeAtTarget);
        seq.Append(DOTween.To(GetTimeScale, SetTimeScale, backValue, backTime).SetEase(ease));
        seq.Play();
    }

    public void TweenTimeScaleAndBackToNormal(float targetValue, float timeToTarget, float timeAtTarget, float backTime, Ease ease = Ease.Linear)
    {
        // No forced flag is passed, so this variant is always skipped while slow motion is off.
        TweenTimeScaleAndBack(targetValue, timeToTarget, timeAtTarget, referenceTimeScale, backTime, ease);
    }
}

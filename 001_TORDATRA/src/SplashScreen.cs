/*
 * Holds a fully opaque splash image for a delay in real time, then fades its alpha to zero over
 * the fade duration. It then raises OnFadeComplete, deactivates itself, and can destroy the canvas
 * that contains it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

[RequireComponent(typeof(Image))]
public class SplashScreen : MonoBehaviour
{
    [SerializeField]
    private float _displayDuration = 0.5f;
    [SerializeField]
    private float _fadeOutDuration = 1f;

    [SerializeField]
    private bool _destroyContainerCanvas;

    private Image _image;

    public Action OnFadeComplete;

    private void Awake()
    {
        // Forces any pending canvas layout updates before the splash timing starts.
        Canvas.ForceUpdateCanvases();
        _image = GetComponent<Image>();
    }

    IEnumerator Start()
    {
        // Real time ignores Time.timeScale, but the fade that follows advances with scaled
        // Time.deltaTime.
        yield return new WaitForSecondsRealtime(_displayDuration);
        StartCoroutine(FadeOut(_fadeOutDuration));
    }

    IEnumerator FadeOut(float duration)
    {
        Color imgColor = _image.color;
        float t = 0f;
        while (t < duration)
        {
            // Alpha goes from 1 down toward 0. For example, with a 1 s fade the alpha is 0.75 at
            // 0.25 s.
            imgColor.a = Mathf.Lerp(1f, 0f, t / duration);
            _image.color = imgColor;

            t += Time.deltaTime;
            yield return null;
        }

        // The loop exits before t reaches the duration, so alpha is set to exactly 0 here.
        imgColor.a = 0f;
        _image.color = imgColor;
        if (OnFadeComplete != null)
        {
            OnFadeComplete();
        }
        gameObject.SetActive(false);

        if (_destroyContainerCanvas)
        {
            // The splash is inactive by now, so the search must include inactive objects.
            Destroy(GetComponentsInParent<Canvas>(true)[0].gameObject);
        }
    }
}

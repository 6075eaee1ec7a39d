/*
 * Fits a RectTransform inside the device safe area by turning the area's pixel insets into offsets
 * scaled to the CanvasScaler reference height. For five seconds after Awake, Update polls
 * SafeArea.GetSafeArea every frame and reapplies only when the rect changes; after that it stops
 * polling. As options, it can enlarge the main orthographic camera and choose a width/height
 * match. After a match is set, the next polled frame reports the scaler's width through
 * OnWidthMatched.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SafeAreaAdapter : MonoBehaviour
{
    [SerializeField]
    private bool shouldSetMatchHeight;

    [SerializeField]
    private bool _applyToMainOrthographicCamera;

    private RectTransform _viewport;

    private CanvasScaler _scaler;

    private Rect _lastSafeArea = new Rect(0f, 0f, 0f, 0f);

    public static Action<float> OnWidthMatched;

    private bool _initialSafeAreaCheck = true;
    private bool shouldTriggerSizeChanged;

    private void Awake()
    {
        _viewport = transform as RectTransform;
        // Uses a CanvasScaler on this object if there is one, otherwise the nearest one among the
        // parents.
        _scaler = GetComponent<CanvasScaler>() ?? GetComponentInParent<CanvasScaler>();

        StartCoroutine(InitialSafeAreaCheck());
    }

    private IEnumerator InitialSafeAreaCheck()
    {
        yield return new WaitForSeconds(5f);
        _initialSafeAreaCheck = false;
    }

    private void Update()
    {
        if (_initialSafeAreaCheck)
        {
            // This flag is set by ApplySafeArea, so the width is read one frame after
            // matchWidthOrHeight changed.
            if (shouldTriggerSizeChanged)
            {
                if (OnWidthMatched != null)
                    OnWidthMatched(_scaler.GetComponent<RectTransform>().sizeDelta.x);
            }

            shouldTriggerSizeChanged = false;

            Rect safeArea = SafeArea.GetSafeArea();

            // _lastSafeArea starts as an empty rect, so the first poll applies any non-empty safe
            // area.
            if (safeArea != _lastSafeArea)
            {
                ApplySafeArea(safeArea);
            }
        }
    }

    [Obsolete("Use SafeArea Instead")]
    public static Rect GetSafeArea()
    {
        float _widthOffset = 0f;
        float _heightOffset = 0f;
        return new Rect(_widthOffset, _heightOffset, Screen.width, Screen.height);
    }

    private void ApplySafeArea(Rect area)
    {
        // Example: on a 1080x2340 screen with safe area (0, 100, 1080, 2140), offsetMin is (0,
        // 100) and offsetMax is (0, -100) in pixels.
        Vector2 offsetMin;
        offsetMin.x = area.x;
        offsetMin.y = Screen.height - (area.y + area.height);

        Vector2 offsetMax;
        offsetMax.x = -Screen.width + (area.x + area.width);
        offsetMax.y = -area.y;

        // Converts pixels to reference units. With a 1920 reference height on that screen the
        // ratio is about 0.82, which gives offsets of about 82.
        float scaleRatio = _scaler.referenceResolution.y / Screen.height;

        _viewport.offsetMin = offsetMin * scaleRatio;
        _viewport.offsetMax = offsetMax * scaleRatio;

        _lastSafeArea = area;

        if (_applyToMainOrthographicCamera)
        {
            Camera cam = Camera.main;
            if (!cam.orthographic)
                return;

            // Takes the larger vertical inset as a fraction of screen height and multiplies it by
            // the full view height, 2 * orthographicSize. For example, a 100-pixel inset on 2340
            // pixels with size 5 adds about 0.43.
            float offset = Mathf.Max(area.y, (Screen.height - (area.y + area.height))) * cam.orthographicSize * 2f / Screen.height;

            cam.orthographicSize += offset;
        }

        if (shouldSetMatchHeight)
        {
            // Screens taller than twice their width (1080x2340 has a ratio of about 2.17) weigh
            // width and height equally; other screens match height fully.
            if ((float)Screen.height / (float)Screen.width > 2)
            {
                _scaler.matchWidthOrHeight = 0.5f;
            } 
            else
            {
                _scaler.matchWidthOrHeight = 1f;
            }

            shouldTriggerSizeChanged = true;
        }
    }
}

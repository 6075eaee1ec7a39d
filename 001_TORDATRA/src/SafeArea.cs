/*
 * Fits a UI RectTransform inside the device safe area: Awake starts a coroutine that waits one
 * frame, then reads the safe area and sets the rect's offsets in canvas units.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public sealed class SafeArea : MonoBehaviour {

    public static Rect GetSafeArea () {

        Rect safeArea = Screen.safeArea;

        // A reported height above the screen height, with 0.1 pixel slack, is treated as invalid
        // and the whole screen is used.
        if (safeArea.height > (Screen.height + 0.1f)) {
            return new Rect (0f, 0f, Screen.width, Screen.height);
        }

        return safeArea;
    }

    private IEnumerator WaitThenApplysafeArea() {

        yield return null;

        Rect safeArea = GetSafeArea ();

        Vector2 offsetLeftBottom;
        offsetLeftBottom.x = safeArea.x;
        offsetLeftBottom.y = Screen.height - safeArea.y - safeArea.height;

        Vector2 offsetTopRight;
        offsetTopRight.x = -Screen.width + safeArea.x + safeArea.width;
        offsetTopRight.y = -safeArea.y;

        // Converts pixels to canvas units: a 1920 reference height on a 2400 pixel screen gives
        // 0.8.
        var scaleFactor = GetComponentInParent<CanvasScaler> ().referenceResolution.y / Screen.height;

        var rectTransform = transform as RectTransform;

        rectTransform.offsetMin = offsetLeftBottom * scaleFactor;
        rectTransform.offsetMax = offsetTopRight * scaleFactor;
    }

    private void Awake () {
        StartCoroutine (WaitThenApplysafeArea ());
    }
}

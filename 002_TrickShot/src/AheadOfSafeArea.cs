using UnityEngine;

/// <summary>
/// Brief: Apply a .offsetMin shift to the root of the UI canvas, putting the whole canvas behind the system bars
/// </summary>
public class AheadOfSafeArea : MonoBehaviour
{
    public static float GetCroppedHeight()
    {
        return Screen.height - Screen.safeArea.height;
    }

    private System.Collections.IEnumerator WaitThenApplysafeArea()
    {
        // Waits one frame before reading the safe area and the scaler's reference resolution.
        yield return null;

        float croppedHeight = GetCroppedHeight();
        // Converts pixels into reference units and needs a CanvasScaler on this object or a
        // parent. Example: 2400 px screen, 2300 px safe area, 1920 reference gives an offsetMin.y
        // of -40.
        float secureHeightMultiplier = GetComponentInParent<UnityEngine.UI.CanvasScaler>().referenceResolution.y / Screen.height;

		(transform as RectTransform).offsetMin = new Vector2(0f, -croppedHeight/2 * secureHeightMultiplier);
    }

    private void Awake()
    {
        StartCoroutine(WaitThenApplysafeArea());
    }
}

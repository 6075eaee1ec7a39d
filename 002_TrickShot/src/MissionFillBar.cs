using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mission's progress bar: an image filled to current / max, with an optional "current/max"
/// label.
/// </summary>
public class MissionFillBar : MonoBehaviour
{
    [SerializeField]
    private Image _fill;

    [SerializeField]
    private float _fillDuration = 0.5f;

    /// <summary>
    /// Animated, the bar fills from where it stands in unscaled time and onComplete follows the
    /// tween; otherwise it is set at once and onComplete runs at once. A null label is left out.
    /// </summary>
    public void SetFill(int current, int max, Text label, bool animated, Action onComplete)
    {
        if (label != null)
        {
            label.text = current + "/" + max;
        }

        float fill = (float)current / max;
        if (animated)
        {
            DOTween.To(() => _fill.fillAmount, v => _fill.fillAmount = v, fill, _fillDuration)
                .SetUpdate(true)
                .OnComplete(() => onComplete?.Invoke());
        }
        else
        {
            _fill.fillAmount = fill;
            onComplete?.Invoke();
        }
    }
}

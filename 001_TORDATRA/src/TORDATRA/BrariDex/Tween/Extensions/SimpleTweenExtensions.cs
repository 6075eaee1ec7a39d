/*
 * Extension shortcuts that build tweens via SimpleTweenerManager.Tween from getter and setter
 * lambdas over a UI property, a target value and a duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex.Tween.Extensions
{
    public static class SimpleTweenExtensions
    {
		public static SimpleTweener MoveTo(this RectTransform rectTransform, Vector2 destination, float duration)
		{
			return SimpleTweenerManager.Tween(() => rectTransform.anchoredPosition, x => rectTransform.anchoredPosition = x, destination, duration);
		}

		/// <summary>
		/// Only alpha is tweened; the target keeps the RGB read at call time.
		/// </summary>
		public static SimpleTweener Fade(this Text text, float alpha, float duration)
		{
			var color = text.color;

			var to = new Color(color.r, color.g, color.b, alpha);

			return SimpleTweenerManager.Tween(() => text.color, x => text.color = x, to, duration);
		}
    }
}

/*
 * Maps a progress value t through the chosen Ease curve and scales the result onto the from-to
 * range. GetEasedValue passes a duration of 1, so Evaluate reads t directly as the fraction done.
 * t is not clamped, so values outside 0 to 1 extrapolate past the endpoints.
 */
using UnityEngine;

namespace TORDATRA.BrariDex.Tween.Easing
{
	internal static class SimpleEasing
	{
		const float m_HalfPI = 1.5707964f;
		const float m_2PI = 6.2831855f;

		public static float GetEasedValue(float from, float to, float t, Ease easeType)
		{
			return from + (to - from) * Evaluate(easeType, t, 1);
		}

		static float Evaluate(Ease easeType, in float time, in float duration)
		{
			float t;
			switch (easeType)
			{
				case Ease.Linear:
					return time / duration;

				case Ease.InSine:
					return -Mathf.Cos(time / duration * m_HalfPI) + 1f;

				case Ease.OutSine:
					return Mathf.Sin(time / duration * m_HalfPI);

				case Ease.InOutSine:
					return -0.5f * (Mathf.Cos(Mathf.PI * time / duration) - 1f);

				case Ease.InQuad:
					return (t = time / duration) * t;

				case Ease.OutQuad:
					return -(t = time / duration) * (t - 2f);

				// Splits at the halfway point. t = 0.25 gives 0.5·0.5² = 0.125, and t = 0.75 gives
				// 0.875, so GetEasedValue(0, 10, 0.75, InOutQuad) returns 8.75.
				case Ease.InOutQuad:
					if ((t = time / (duration * 0.5f)) < 1f)
						return 0.5f * t * t;

					return -0.5f * ((t = t - 1f) * (t - 2f) - 1f);

				case Ease.InCubic:
					return (t = time / duration) * t * t;

				case Ease.OutCubic:
					return (t = time / duration - 1f) * t * t + 1f;

				case Ease.InOutCubic:
					if ((t = time / (duration * 0.5f)) < 1f)
						return 0.5f * t * t * t;

					return 0.5f * ((t = t - 2f) * t * t + 2f);

				// Any other Ease value uses the OutQuad formula.
				default:
					return -(t = time / duration) * (t - 2f);
			}
		}
	}
}

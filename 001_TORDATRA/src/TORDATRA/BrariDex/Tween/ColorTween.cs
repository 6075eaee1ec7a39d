/*
 * Colour tween action: Add sums channels, and Set writes the colour lerped between start and end
 * at position.
 */
using UnityEngine;

namespace TORDATRA.BrariDex.Tween
{
	internal class ColorTween : TweenAction<Color>
	{
		public override Color Add(Color value, Color addition)
		{
			return value + addition;
		}

		public override void Set(float position, Color startValue, Color endValue, SimpleSetter<Color> setter)
		{
			// Any exception thrown by the setter is discarded.
			try
			{
				setter(Color.Lerp(startValue, endValue, position));
			}
			catch
			{
			}
		}
	}
}

/*
 * Easing curves that SimpleEasing evaluates; unlisted values fall back to OutQuad.
 */
namespace TORDATRA.BrariDex.Tween.Easing
{
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
	};
}

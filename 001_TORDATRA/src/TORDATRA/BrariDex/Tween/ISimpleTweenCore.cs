/*
 * Declares the getter, setter and callback delegates that tweens use, plus the internal hooks a
 * tween core implements.
 */
using TORDATRA.BrariDex.Tween.Easing;

namespace TORDATRA.BrariDex.Tween
{
	public delegate T SimpleGetter<out T>();
	public delegate void SimpleSetter<in T>(T newValue);
	public delegate void SimpleTweenCallback();

	internal interface ISimpleTweenCore
	{
		void SetRelativeCore();
		void CoreTick(float t);
		void SetEaseCore(Ease ease);
	}
}

/*
 * Four global mission reward modes; Fixed is the zero default.
 */
namespace TORDATRA.BrariDex
{
	public enum GlobalMissionRewardType
	{
		Fixed,
		Additive,
		Random,
		Loop
	}
}

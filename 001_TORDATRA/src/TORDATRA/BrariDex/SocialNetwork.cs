/*
 * Social network choices, with None as the zero default value.
 */
namespace TORDATRA.BrariDex
{
	public enum SocialNetwork
	{
		None,
		Facebook,
		Instagram,
		Twitter,
		YouTube
	}
}

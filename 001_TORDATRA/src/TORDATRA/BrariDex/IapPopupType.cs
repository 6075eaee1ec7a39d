/*
 * Four in-app purchase popup kinds; Purchase is the zero default.
 */
namespace TORDATRA.BrariDex
{
	public enum IapPopupType
	{
		Purchase,
		Restore,
		Error,
		RestoreFailed
	}
}

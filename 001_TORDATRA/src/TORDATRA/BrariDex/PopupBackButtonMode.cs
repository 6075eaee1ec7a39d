/*
 * Popup back-button behaviours; None is the zero default value.
 */
namespace TORDATRA.BrariDex
{
	public enum PopupBackButtonMode
	{
		None,
		Close,
		MainButton,
		AdditionalButton,
	};
}

using System;

namespace TORDATRA.BrariDex
{
	/// <summary>
	/// Ui element flags to configure the object to show in an edition-friendly way.
	/// </summary>
	[Flags]
	public enum PopupUiDisplay
	{
		None = 0,

		Title = 1<<0,
		Message = 1<<1,

		MainButton = 1<<2,
		AdditionalButton = 1<<3,

		CloseButton = 1<<4,

		Buttons = MainButton | AdditionalButton,
		/// <summary>
		/// All leaves out CloseButton, so the close button must be added on its own.
		/// </summary>
		All = Title | Message | Buttons,
		SingleButton = Title | Message | MainButton,
		NoTitle = Message | MainButton,
	}
}

using TMPro;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	/// <summary>
	/// References to the Popup's majority of UI elements
	/// </summary>
	public struct PopupCommonUi
	{
		public TextMeshProUGUI title;
		public TextMeshProUGUI message;

		public Button mainButton;
		public Button additionalButton;

		public Button closeButton;
	}
}

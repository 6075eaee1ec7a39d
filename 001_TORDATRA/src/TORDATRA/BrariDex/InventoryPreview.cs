/*
 * Relays clicks on the required Button to the static onPreviewClicked delegate, and does nothing
 * when no listener is attached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
 	[RequireComponent(typeof(Button))]
	public class InventoryPreview : MonoBehaviour
	{
		public delegate void OnPreviewClicked();
		public static OnPreviewClicked onPreviewClicked;

		private void Awake()
		{
			GetComponent<Button>().onClick.AddListener(PreviewClicked);
		}

		private void PreviewClicked()
		{
			onPreviewClicked?.Invoke();
		}
	}
}

/*
 * Button that stays active only in an iOS player; on any other platform, the editor included, it
 * deactivates itself on enable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class RestorePurchaseButton : ButtonController
	{
		[SerializeField]
		private LocalizationKey _closeTextId = LocalizationKey.BP_Close;
		[SerializeField]
		private bool _noAdsOnly= true;
		[SerializeField]
		[Tooltip("Only in editor")]
		private bool _forceShow = true;
		public bool forceShow
		{
			get { return _forceShow; }
		}

		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(ShowRestore);
		}

		private void OnEnable()
		{
			// Runs on every enable, and once the object is inactive it stays off until something
			// else activates it.
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
				gameObject.SetActive(false);
			}
		}

		private void ShowRestore()
		{
        }
	}
}

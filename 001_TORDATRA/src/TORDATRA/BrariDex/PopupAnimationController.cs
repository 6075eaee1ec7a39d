using UnityEngine;

namespace TORDATRA.BrariDex
{
	/// <summary>
	/// Drives the Close flag on show and close of any popup.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class PopupAnimationController : MonoBehaviour
	{
		[SerializeField]
		private Animator _animator;

		private void Awake()
		{
			// Unsubscribed in OnDestroy.
			PopupView.onPopupShow += OnPopupShow;
			PopupView.onPopupCloseInitiated += OnPopupClose;
		}

		private void OnDestroy()
		{
			PopupView.onPopupShow -= OnPopupShow;
			PopupView.onPopupCloseInitiated -= OnPopupClose;
		}

		private void OnPopupShow()
		{
			// Skipped when the animator's object is inactive; a disabled animator is enabled again.
			if(_animator != null && _animator.gameObject.activeInHierarchy)
			{
				_animator.SetBool("Close", false);
				_animator.enabled = true;
			}
		}
		private void OnPopupClose()
		{
			_animator.SetBool("Close", true);
		}
	}
}

using UnityEngine;
using UnityEngine.UI;
using Helpers;

namespace TORDATRA.BrariDex
{
	/// <summary>
	/// Shows the cross-promo square and hides it while other popups are on screen.
	/// </summary>
	public class CrossPromoSquare : MonoBehaviour
	{
		private bool      _isShowingSquare;
		private Camera    _uiCamera;

		private void Awake()
		{
			var canvas = GetComponentInParent<Canvas>().rootCanvas;

			_uiCamera = canvas.worldCamera;
		}

		private void OnEnable()
		{
			// I don't subscribe to onCrossPromoClosed because there will be other popups after the ad is closed
			PopupView.onPopupShow  += OnPopupShow;
		}

		/// <summary>
		/// Handles one popup show, then waits for a close before listening again.
		/// </summary>
		private void OnPopupShow()
		{
			Hide();

			PopupView.onPopupShow  -= OnPopupShow;

			// When a popup is closed check if previous popup was a cross promo ad. I do this because it is possible that GameOver popup
			// had a cross promo ad in the middle. In this case the cross promo was closed and we can show it again when the GameOver popup is closed
			PopupView.onPopupClose += OnPopupClose;
		}

		private void OnPopupClose()
		{
			PopupView.onPopupClose -= OnPopupClose;
			PopupView.onPopupShow  += OnPopupShow;

            // Shows the square again only if the last game-over ad was a cross promo.
            if (GameOverManager.instance.lastAd == GameOverAd.CrossPromo)
			{
				Show();
			}
        }

        private void OnDisable()
		{           
			// Both hides and unsubscribes, so a disabled square never reacts to popups.
			PopupView.onPopupShow  -= OnPopupShow;
			PopupView.onPopupClose -= OnPopupClose;
			
			Hide();
		}

		public void Show()
		{
			// Never shows when ads are disabled.
			if (AdsManager.instance.IsAdsDisabled())
			{
				return;
			}
			
			_isShowingSquare = true;

			var screenPoint = (Vector2)(_uiCamera != null ? _uiCamera.WorldToScreenPoint(transform.position) : transform.position);
			TelbetorSdkManager.instance.ShowSquare(screenPoint);
		}

		public void Hide()
		{
			if (_isShowingSquare)
			{
				_isShowingSquare = false;

				if (TelbetorSdkManager.instance != null)
				{
					TelbetorSdkManager.instance.HideSquare();
				}
			}
		}
	}
}

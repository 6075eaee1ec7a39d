/*
 * Turns on a blocking canvas and mutes all sound while the GDPR popup or a successfully loaded
 * cross-promo ad is up, then restores input and full volume on consent or when the cross-promo
 * closes. On Android the object destroys itself in Awake instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    [RequireComponent(typeof(Image))]
    public class GdprPopupInputBlocker : MonoBehaviour
    {
        private Canvas _canvas;

        private void Awake()
        {
            // Returning right after Destroy skips the subscriptions; OnDestroy still runs, and
            // removing handlers that were never added does nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                Destroy(gameObject);
                return;
            }

			// The Canvas is expected on this same object and starts disabled; enabling it is what
			// shows the blocker.
			_canvas = GetComponent<Canvas>();
			_canvas.enabled = false;

            TelbetorSdkManager.onShowGdprPopup += BlockInputs;
            TelbetorSdkManager.onGdprConsent   += OnGdprConsent;
            TelbetorSdkManager.onCrossPromoLoaded += OnCrossPromoLoaded;
            TelbetorSdkManager.onCrossPromoClosed += AllowInputs;

            // Covers a popup that was already open before this object subscribed, since its show
            // event would have been missed.
            if (TelbetorSdkManager.instance.isShowingGdprPopup)
            {
                BlockInputs();
            }
        }

        private void OnDestroy()
        {
            TelbetorSdkManager.onShowGdprPopup -= BlockInputs;
            TelbetorSdkManager.onGdprConsent   -= OnGdprConsent;
            TelbetorSdkManager.onCrossPromoLoaded -= OnCrossPromoLoaded;
            TelbetorSdkManager.onCrossPromoClosed -= AllowInputs;
        }

        private void AllowInputs()
        {
            _canvas.enabled = false;
            SoundManager.instance.SetGlobalVolume(1f);
        }

        private void OnGdprConsent(bool consent)
        {
            AllowInputs();
        }

        private void BlockInputs()
        {
			_canvas.enabled = true;
            SoundManager.instance.SetGlobalVolume(0f);
        }

        /// <summary>
        /// A failed load leaves the current input state unchanged.
        /// </summary>
        private void OnCrossPromoLoaded(bool success)
        {
            if (success)
            {
                BlockInputs();
            }
        }
    }
}

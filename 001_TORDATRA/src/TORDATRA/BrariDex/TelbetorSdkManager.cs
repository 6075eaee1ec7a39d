/*
 * Settles GDPR consent at startup and announces it through onGdprConsent, which AdsManager uses to
 * start the ad SDK. It also relays cross-promo loaded and closed messages from
 * TelbetorMessageHandler as static events. Country and consent are stored in PlayerPrefs. Start
 * reads them and, on a first launch where they are missing, asks TelbetorPromo, then either
 * answers at once or raises onShowGdprPopup. A popup answer comes back through the handler's
 * onIsGdpr into GdprOptin, which saves it and raises the consent event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Telbetor;
using UnityEngine;
using Debug = UnityEngine.Debug;
using TORDATRA.BrariDex;

namespace TORDATRA.BrariDex
{
    public class TelbetorSdkManager : SingletonMB<TelbetorSdkManager>
    {
        public static event Action<bool> onGdprConsent;
        public static event Action onShowGdprPopup;
        public static event Action<bool> onCrossPromoLoaded;
        public static event Action onCrossPromoClosed;

        [SerializeField] private float delay = 0;

        private const string GDPR_COUNTRY_KEY = "gdpr_country";
        private const string GDPR_CONSENT_KEY = "gdpr_consent";
        [SerializeField]
        private bool _fetchSquareOnAwake;

        public static bool isGdprCountry
        {
            get
            {
                // An unset country counts as GDPR, and an unset consent as refused.
                return PlayerPrefs.GetInt(GDPR_COUNTRY_KEY, 1) == 1;
            }
        }

        public static bool isGdprConsent
        {
            get
            {
                return PlayerPrefs.GetInt(GDPR_CONSENT_KEY, 0) == 1;
            }
        }

        public bool isShowingGdprPopup
        {
            get; private set;
        }

        protected override void OnAwake()
        {
            TelbetorMessageHandler.Create();
            // GdprOptin also handles the native GDPR answer, so consent from the popup takes the
            // same path as consent decided in Start.
            TelbetorMessageHandler.onIsGdpr += GdprOptin;
            TelbetorMessageHandler.onCrossPromoLoaded += OnCrossPromoLoaded;
            TelbetorMessageHandler.onCrossPromoClosed += OnCrossPromoClosed;

            isShowingGdprPopup = false;
        }

        private IEnumerator Start()
        {
            if (delay > 0)
            {
                // Scaled time: while Time.timeScale is 0 this wait does not end.
                yield return new WaitForSeconds(delay);
            }

            // Fills in defaults of non-GDPR with consent on first launch where the consent SDK is
            // not (off iOS); on iOS the check below asks the SDK on first launch.
            if (Application.platform != RuntimePlatform.IPhonePlayer && (!PlayerPrefs.HasKey(GDPR_COUNTRY_KEY) || !PlayerPrefs.HasKey(GDPR_CONSENT_KEY)))
            {
                PlayerPrefs.SetInt(GDPR_COUNTRY_KEY, 0);
                PlayerPrefs.SetInt(GDPR_CONSENT_KEY, 1);
                PlayerPrefs.Save();
            }

            // Read first so the promo request knows whether ads are off.
            var noAds = SingletonMB<AdsManager>.instance.IsAdsDisabled();
            if (!PlayerPrefs.HasKey(GDPR_COUNTRY_KEY) || !PlayerPrefs.HasKey(GDPR_CONSENT_KEY))
            {
                TelbetorPromo.RequestTelbetorPromo(noAds);

                // Once both keys are saved, later launches take the else branch and replay the
                // stored consent.
                var gdpr = TelbetorPromo.IsInGDPRCountry();

                PlayerPrefs.SetInt(GDPR_COUNTRY_KEY, gdpr ? 1 : 0);
                PlayerPrefs.Save();
                if (!gdpr)
                {
                    // Outside GDPR countries consent is granted without asking.
                    GdprOptin(true);
                }
                else if (!PlayerPrefs.HasKey(GDPR_CONSENT_KEY))
                {
                    // No consent event fires until the player answers, so AdsManager's init waits
                    // until then.
                    isShowingGdprPopup = true;

                    if (onShowGdprPopup != null)
                    {
                        onShowGdprPopup();
                    }
                }
            }
            else
            {
                TelbetorPromo.RequestTelbetorPromo(noAds);

                // Replays the stored consent so listeners such as AdsManager start on every
                // launch.
                GdprOptin(isGdprConsent);
            }
        }

        private void GdprOptin(bool optin)
        {
            // Saved before the event is raised, so listeners reading isGdprConsent see the new
            // value.
            PlayerPrefs.SetInt(GDPR_CONSENT_KEY, optin ? 1 : 0);
            PlayerPrefs.Save();

            isShowingGdprPopup = false;

            if (onGdprConsent != null)
            {
                onGdprConsent(optin);
            }
        }

        private void OnCrossPromoLoaded(bool success)
        {
            if (onCrossPromoLoaded != null)
            {
                onCrossPromoLoaded(success);
            }
        }

        private void OnCrossPromoClosed()
        {
            if (onCrossPromoClosed != null)
            {
                onCrossPromoClosed();
            }
        }

        /// <summary>
        /// Because of Conditional, calls to this and the three methods below are removed from
        /// builds without UNITY_IOS; the first three bodies only log.
        /// </summary>
        [Conditional("UNITY_IOS")]
        public void FetchSquare()
        {
            Debug.Log("Attempting to Fetch Square on Android. Aborting.");
        }

        [Conditional("UNITY_IOS")]
        public void ShowSquare(Vector2 position)
        {
            Debug.Log("Attempting to Show Square on Android. Aborting.");
        }

        [Conditional("UNITY_IOS")]
        public void HideSquare(bool fetch = true)
        {
            Debug.Log("Attempting to Hide Square on Android. Aborting.");
        }

        [Conditional("UNITY_IOS")]
        public void ShowGdprPopup()
        {
            // Sets the same flag and event as the Start path, so the UI reacts the same way to
            // either; GdprOptin clears the flag when the answer comes back.
            TelbetorPromo.ShowGDPR();

            isShowingGdprPopup = true;

            if (onShowGdprPopup != null)
            {
                onShowGdprPopup();
            }
        }
    }
}

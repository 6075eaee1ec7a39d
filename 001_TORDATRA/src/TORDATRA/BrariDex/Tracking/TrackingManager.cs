/*
 * Sends session starts and named events to every TrackingHandler asset set in the inspector, and
 * drives the Tenjin and Facebook SDKs. On awake it subscribes to TelbetorSdkManager.onGdprConsent
 * and starts the first session. The consent callback then connects Tenjin outside Android and
 * activates Facebook. Every resume after a pause activates Facebook again and starts another
 * handler session. A null handler array turns logging and session starts into no-ops.
 */
using System.Diagnostics;
using Facebook.Unity;
using UnityEngine;

namespace TORDATRA.BrariDex.Tracking
{
	using Debug = UnityEngine.Debug;

	/// <summary>
	/// LogCompletedPurchase passes these fields to Tenjin's Transaction call in the declared order.
	/// </summary>
	public struct TransactionData
	{
		public string productId;
		public string currencyCode;
		public int quantity;
		public float unitPrice;
		public string transactionId;
		public string receipt;
		public string signature;
	}

	public class TrackingManager : SingletonMB<TrackingManager>
	{
		const string TENJIN_API_KEY = "YOUR_TENJIN_API_KEY";

		[SerializeField]
		TrackingHandler[] _trackingHandlers;

		bool _isTenjinInitialized;
		bool _isPaused;

		protected override void OnAwake()
		{
			TelbetorSdkManager.onGdprConsent += OnGdprConsent;
			OnStartSession();
		}

		/// <summary>
		/// Android only activates Facebook. Elsewhere Tenjin is set up once: the flag ignores later
		/// consent calls, the opt choice is made before Connect, and only opt-in activates
		/// Facebook.
		/// </summary>
		void OnGdprConsent(bool optin)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				FacebookActivate();
				return;
			}

			if(_isTenjinInitialized)
				return;

			BaseTenjin instance = Tenjin.getInstance(TENJIN_API_KEY);

			if(optin)
			{
				instance.OptIn();

				FacebookActivate();
			}
			else
			{
				instance.OptOut();
			}

			instance.Connect();

			_isTenjinInitialized = true;
		}

		void OnApplicationPause(bool pauseStatus)
		{
			// False after a pause means the app is resuming. That counts as a new session, and
			// Facebook is activated again. The false the engine sends at launch is no resume:
			// OnAwake has started that session.
			if(!pauseStatus && _isPaused)
			{
				FacebookActivate();

				OnStartSession();
			}
			_isPaused = pauseStatus;
		}

		public void LogEvent(string name, object parameters = null)
		{
			if(_trackingHandlers != null)
			{
				foreach(TrackingHandler trackingHandler in _trackingHandlers)
				{
					trackingHandler.LogEvent(name, parameters);
				}
			}
		}

		/// <summary>
		/// Unless UNITY_IOS is defined, calls to this method and their argument evaluation are
		/// compiled out.
		/// </summary>
		[Conditional("UNITY_IOS")]
		public void LogCompletedPurchase(TransactionData transactionData)
		{
			Tenjin.getInstance(TENJIN_API_KEY).Transaction(transactionData.productId, transactionData.currencyCode, transactionData.quantity, transactionData.unitPrice, transactionData.transactionId, transactionData.receipt, transactionData.signature);
		}

		void OnStartSession()
		{
			if(_trackingHandlers != null)
			{
				foreach(TrackingHandler trackingHandler in _trackingHandlers)
				{
					trackingHandler.OnStartSession();
				}
			}
		}

		/// <summary>
		/// Before the SDK is initialized, ActivateApp is passed as the Init callback, so activation
		/// waits for initialization.
		/// </summary>
		void FacebookActivate()
		{
			if(FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				FB.Init(FB.ActivateApp);
			}
		}
	}
}

/*
 * Hooks the IAP button's purchase callbacks and fills the custom price label with a localized
 * subscription string built from autoPrice's text.
 */
using Purchasing = UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TORDATRA.BrariDex;

[RequireComponent(typeof(Purchasing.IAPButton))]
public class StartVIPButton : MonoBehaviour
{
	private const string PRICE_TEXT_LOCALIZATION_KEY = "Detail_Subscription";
	[SerializeField]
	private Text autoPrice;
	[SerializeField]
	private Text customTextPrice;

	void Awake()
	{
		GetComponent<Purchasing.IAPButton>().onPurchaseComplete.AddListener(OnPurchaseComplete);
		GetComponent<Purchasing.IAPButton>().onPurchaseFailed.AddListener(OnPurchaseFailed);
	}

	void OnEnable()
	{
		// Runs on every enable, so the label uses autoPrice's text as it stands at that moment.
		customTextPrice.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString(PRICE_TEXT_LOCALIZATION_KEY, autoPrice.text);
	}

	void OnPurchaseComplete(Purchasing.Product product)
	{
		bool vip = SingletonMB<VIPManager>.instance.isVIP;
	}

	void OnPurchaseFailed(Purchasing.Product product, Purchasing.PurchaseFailureReason reason)
	{
		Debug.Log("Purchase Failed. Reason: " + reason);
	}
}

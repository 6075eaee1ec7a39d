/*
 * Shows a VIP offer popup that borrows its parent panel's look. OnShow saves the parent's Image
 * colour, Outline colour and the title colour, then applies the serialized colours; OnClose puts
 * the saved values back. The description is localized with the store's price once IAP
 * initialization has completed. Completion or failure callbacks from an IAPListener on the same
 * object close the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

using Purchasing = UnityEngine.Purchasing;

public class SubscriptionPopup : Popup
{
    [SerializeField]
	private Color _bgColor = Color.black;
	[SerializeField]
	private Color _outlineColor = Color.black;
	[SerializeField]
	private Color _textColor = Color.black;
	
	[SerializeField]
	private Button _startButton;
    [SerializeField]
    private GameObject _loading;

    [SerializeField]
    private Text description;
	private Color _initialBgColor;
	private Color _initialOutlineColor;
	private Color _initialTextColor;
    protected override void OnInitialize()
    {
        _startButton.onClick.AddListener(OnStartButtonPressed);
        // The listener is optional; without one, neither purchase callback is hooked.
        Purchasing.IAPListener listener = GetComponent<Purchasing.IAPListener>();
        if(listener != null)
        {
            listener.onPurchaseComplete.AddListener(OnPurchaseComplete);
            listener.onPurchaseFailed.AddListener(OnPurchaseFailed);
        }
    }

    protected override PopupUiDisplay GetDisplayUiElements()
    {
        return PopupUiDisplay.Title | PopupUiDisplay.MainButton;
    }

	protected override void OnShow()
	{
        Canvas.ForceUpdateCanvases();
		_titleTextUI.text	= "VIP Offer";
		_mainBtnText.text = "Close";

		// Saved before being overwritten; OnClose restores whatever these fields hold, which is
		// the default Color if OnShow never ran.
		_initialBgColor = transform.parent.GetComponent<Image>().color;
		_initialOutlineColor = transform.parent.GetComponent<Outline>().effectColor;
		_initialTextColor = _titleTextUI.color;

		transform.parent.GetComponent<Image>().color = _bgColor;
		transform.parent.GetComponent<Outline>().effectColor = _outlineColor;
		_titleTextUI.color = _textColor;
        _startButton.gameObject.SetActive(true);
        _loading.SetActive(false);
	}
    private void OnEnable()
	{
        // Skipped until the store has initialized and the localization singleton exists, leaving
        // the description text unchanged.
        if(Purchasing.CodelessIAPStoreListener.initializationComplete && SingletonMB<LocalizationManager>.instance != null)
            description.text = SingletonMB<LocalizationManager>.instance.GetLocalizedString("VIPOfferDescription", Purchasing.CodelessIAPStoreListener.Instance.GetProduct("Subscription").metadata.localizedPriceString);
    }
    
	void OnStartButtonPressed()
	{
        // Only swaps the start button for the loading indicator; the popup closes from one of the
        // purchase callbacks below.
        _startButton.gameObject.SetActive(false);
        _loading.SetActive(true);
	}

	public void OnPurchaseComplete(bool result, string id, string error)
    {
        GetComponentInParent<PopupView>().ClosePopup();
    }

    void OnPurchaseComplete (Purchasing.Product product)
    {
        Debug.Log("Purchase Complete: " + product.transactionID);

        bool vip = SingletonMB<VIPManager>.instance.isVIP;

        GetComponentInParent<PopupView>().ClosePopup();
    }

    void OnPurchaseFailed (Purchasing.Product product, Purchasing.PurchaseFailureReason reason)
    {
        Debug.LogFormat("Purchase Failed: {0}. Reason: {1}", product.transactionID, reason);
        // Failure also closes the popup, so the start button and loading state are reset by OnShow
        // the next time it opens.
        GetComponentInParent<PopupView>().ClosePopup();
    }

	public override void OnClose()
	{
		base.OnClose();

		transform.parent.GetComponent<Image>().color = _initialBgColor;
		transform.parent.GetComponent<Outline>().effectColor = _initialOutlineColor;
		_titleTextUI.color = _initialTextColor;
	}
}

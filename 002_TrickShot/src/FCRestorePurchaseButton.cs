/*
 * Drives a restore-purchases button that swaps between an idle visual and a loading visual.
 * Pressing the button shows the loading visual. The IAPButton on the same object reports the
 * result through onPurchaseRestored, which returns the button to idle and shows a success or
 * failure popup. OnEnable resets the button to idle, so one re-enabled mid-restore does not stay
 * stuck in loading.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using TORDATRA.BrariDex;

/// <summary>
/// Required because Awake subscribes to the IAPButton fetched from this same object.
/// </summary>
[RequireComponent(typeof(IAPButton))]
public class FCRestorePurchaseButton : ButtonController
{
    #region Serialized Fields

    [SerializeField]
    private GameObject idle;
    [SerializeField]
    private GameObject loading;

    #endregion
    #region UnityMethods

    protected override void Awake()
    {
        base.Awake();
        _button.onClick.AddListener(OnButtonPressed);
        GetComponent<IAPButton>().onPurchaseRestored.AddListener(OnPurchaseRestored);
    }

    private void OnEnable()
    {
        SetIdle();
    }

    #endregion UnityMethods

    #region Private Methods

    void OnButtonPressed()
    {
        SetLoading();
    }
    #endregion Private Methods


    #region Private Methods
    /// <summary>
    /// The popup chosen depends only on the success flag passed in.
    /// </summary>
    private void OnPurchaseRestored(bool success)
    {
        Debug.Log("Purchase Restored.");
        SetIdle();
        var vipEnabled = VIPManager.instance.isVIP;
        if(success)
            PopupView.ShowSimplePopup("Success", "Purchases restored successfully", "OK", null, false);
        else
            PopupView.ShowSimplePopup("Failure", "Restore purchases failed", "OK", null, false);

    }

    private void OnPurchaseComplete(Product product)
    {
        Debug.Log("Purchase Complete.");
        SetIdle();
        var vipEnabled = VIPManager.instance.isVIP;
        PopupView.ShowSimplePopup("Success", "Purchases restored successfully", "OK", null, false);
    }

    private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase Failed. Reason: " + reason);
        SetIdle();
        PopupView.ShowSimplePopup("Failure", "Restore purchases failed", "OK", null, false);
    }

    /// <summary>
    /// After either of these two methods runs, exactly one of the two visuals is active.
    /// </summary>
    void SetIdle()
    {
        idle.SetActive(true);
        loading.SetActive(false);
    }

    void SetLoading()
    {
        idle.SetActive(false);
        loading.SetActive(true);
    }

    #endregion Private Methods
}

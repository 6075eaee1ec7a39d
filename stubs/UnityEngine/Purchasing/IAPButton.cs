// Stand-in for Unity IAP's codeless IAPButton and IAPListener: a click asks the stand-in store, whose answers come back through their UnityEvents.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType { Purchase, Restore }

        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }
        [Serializable] public class OnPurchaseRestoredEvent : UnityEvent<bool> { }

        public string productId;
        public ButtonType buttonType = ButtonType.Purchase;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
        public OnPurchaseRestoredEvent onPurchaseRestored = new OnPurchaseRestoredEvent();

        /// <summary>Hooks the Button on this object in Start, after the other components' Awake listeners.</summary>
        private void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnClick);
            }
        }

        private void OnClick()
        {
            if (buttonType == ButtonType.Restore) CodelessIAPStoreListener.Instance.RestoreTransactions(this);
            else CodelessIAPStoreListener.Instance.InitiatePurchase(productId);
        }
    }

    /// <summary>Receives every purchase result.</summary>
    public class IAPListener : MonoBehaviour
    {
        public IAPButton.OnPurchaseCompletedEvent onPurchaseComplete = new IAPButton.OnPurchaseCompletedEvent();
        public IAPButton.OnPurchaseFailedEvent onPurchaseFailed = new IAPButton.OnPurchaseFailedEvent();
    }
}

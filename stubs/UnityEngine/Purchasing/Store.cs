// Stand-in for Unity IAP's codeless store (CodelessIAPStoreListener, products, receipts, subscriptions): it answers unpaid; only SetOwned (a test's call) makes a product owned.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum Result { True, False, Unsupported }

    public class NullReceiptException : Exception
    {
        public NullReceiptException() : base("The product has no receipt.") { }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class ProductMetadata
    {
        /// <summary>No store answered with a price: empty unless the host sets it.</summary>
        public string localizedPriceString = "";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        /// <summary>Null unless owned (absent receipt).</summary>
        public string transactionID, receipt;
        public bool hasReceipt { get { return receipt != null; } }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

        /// <summary>The catalog holds every product id the game asks for.</summary>
        public Product WithID(string id)
        {
            Product product;
            if (!_products.TryGetValue(id, out product))
            {
                product = new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } };
                _products[id] = product;
            }
            return product;
        }
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        Dictionary<string, string> GetIntroductoryPriceDictionary();
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class CodelessIAPStoreListener : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>The stand-in store is ready at once.</summary>
        public static bool initializationComplete = true;

        private static CodelessIAPStoreListener _instance;
        public static CodelessIAPStoreListener Instance { get { return _instance ?? (_instance = new CodelessIAPStoreListener()); } }

        private readonly ProductCollection _products = new ProductCollection();
        private readonly List<Product> _owned = new List<Product>();

        public IStoreController StoreController { get { return this; } }
        public IExtensionProvider ExtensionProvider { get { return this; } }
        ProductCollection IStoreController.products { get { return _products; } }
        T IExtensionProvider.GetExtension<T>() { return this is T extension ? extension : default(T); }
        Dictionary<string, string> IAppleExtensions.GetIntroductoryPriceDictionary() { return new Dictionary<string, string>(); }

        public Product GetProduct(string productID) { return _products.WithID(productID); }

        /// <summary>Test hook: the store treats the product as bought (a receipt, an active subscription) or, with false, as never bought.</summary>
        public void SetOwned(string productId, bool owned = true)
        {
            Product product = GetProduct(productId);
            product.receipt = owned ? "{\"Store\":\"StandIn\",\"Payload\":\"" + productId + "\"}" : null;
            product.transactionID = owned ? "standin-" + productId : null;
            _owned.Remove(product);
            if (owned) _owned.Add(product);
        }

        /// <summary>The purchase answers on the next frame: complete if owned, else failed (nobody can pay here).</summary>
        internal void InitiatePurchase(string productId)
        {
            Product product = GetProduct(productId);
            IAPStoreRunner.Later(() => Deliver(product));
        }

        /// <summary>Restored transactions are delivered like purchases; the restore succeeds only if something was owned.</summary>
        internal void RestoreTransactions(IAPButton button)
        {
            IAPStoreRunner.Later(() =>
            {
                var owned = new List<Product>(_owned);
                foreach (Product p in owned) Deliver(p);
                if (button != null) button.onPurchaseRestored.Invoke(owned.Count > 0);
            });
        }

        private static void Deliver(Product product)
        {
            bool ok = product.hasReceipt;
            foreach (IAPButton b in Object.FindObjectsOfType<IAPButton>())
            {
                if (b.buttonType != IAPButton.ButtonType.Purchase || b.productId != product.definition.id) continue;
                if (ok) b.onPurchaseComplete.Invoke(product);
                else b.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
            }
            foreach (IAPListener l in Object.FindObjectsOfType<IAPListener>())
            {
                if (ok) l.onPurchaseComplete.Invoke(product);
                else l.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
            }
        }
    }

    public class SubscriptionInfo
    {
        private readonly bool _subscribed;
        public SubscriptionInfo(bool subscribed) { _subscribed = subscribed; }
        public Result isSubscribed() { return _subscribed ? Result.True : Result.False; }
        public Result isExpired() { return _subscribed ? Result.False : Result.True; }
        public Result isCancelled() { return Result.False; }
    }

    public class SubscriptionManager
    {
        private readonly Product _product;

        public SubscriptionManager(Product product, string introPriceJson) { _product = product; }

        /// <summary>No receipt (never bought): NullReceiptException, as the real manager throws.</summary>
        public SubscriptionInfo getSubscriptionInfo()
        {
            if (_product == null || !_product.hasReceipt) throw new NullReceiptException();
            return new SubscriptionInfo(true);
        }
    }

    /// <summary>Runs the store's answers on a hidden object, so a button hidden by its own click still gets its result.</summary>
    internal sealed class IAPStoreRunner : MonoBehaviour
    {
        private static IAPStoreRunner _instance;

        internal static void Later(Action action)
        {
            if (_instance == null)
            {
                var go = new GameObject("IAPStore");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<IAPStoreRunner>();
            }
            _instance.StartCoroutine(Run(action));
        }

        private static IEnumerator Run(Action action)
        {
            yield return null;
            action();
        }
    }
}

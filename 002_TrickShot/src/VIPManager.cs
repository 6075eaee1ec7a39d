/*
 * Tracks the VIP subscription through Unity IAP's SubscriptionManager once the codeless IAP
 * listener has finished initializing. The last known status is cached in PlayerPrefs. Each read of
 * isVIP compares the live state with the cache. On a change it saves the new value, raises
 * onVIPStatusChanged, switches ads off or on, and unlocks the VIP skins when the player becomes
 * subscribed. Before initialization, or when the check throws an unexpected error, the state is
 * Undefined and the cached status is returned. After initialization, a VIP gets a currency popup
 * once per calendar day, as soon as that popup exists.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using TORDATRA.BrariDex;

public class VIPManager : SingletonMB<VIPManager>
{
    public const string VIP_SUBSCRIPTION_ID = "Subscription";

    /// <summary>
    /// Undefined means no live answer, so the cached status is used instead.
    /// </summary>
    private enum SubscriptionState
    {
        Subscribed,
        NotSubscribed,
        Undefined
    }

    private const string IS_VIP_KEY = "isVIP";
    private const string LAST_DAILY_REWARD_KEY = "lastDailyReward";

    [SerializeField]
    private int _dailyReward;

    public int dailyReward { get { return _dailyReward; } }

    private Product subscriptionProduct;
    private string intro_json;
    private bool initialized;

    /// <summary>
    /// Nullable, so PlayerPrefs is read only on first access.
    /// </summary>
    private bool? _wasSubscribed;
    private bool wasSubscribed
    {
        get
        {
            if (_wasSubscribed == null)
                _wasSubscribed = PlayerPrefs.GetInt(IS_VIP_KEY, 0) > 0;

            return (bool)_wasSubscribed;
        }
        set
        {
            _wasSubscribed = value;
            PlayerPrefs.SetInt(IS_VIP_KEY, value ? 1 : 0);
        }
    }

    /// <summary>
    /// A missing key gives DateTime.MinValue, so the first daily check passes.
    /// </summary>
    private DateTime lastDailyReward
    {
        get
        {
            if (!PlayerPrefs.HasKey(LAST_DAILY_REWARD_KEY))
                   return DateTime.MinValue;
            return DateTime.Parse(PlayerPrefs.GetString(LAST_DAILY_REWARD_KEY));
        }
        set { PlayerPrefs.SetString(LAST_DAILY_REWARD_KEY, value.ToString()); }
    }

    public bool isVIP
    {
        get
        {
            SubscriptionState currentState = GetCurrentState();

            // Only a real transition acts: Undefined never changes the cache or raises events.
            if ((wasSubscribed && currentState == SubscriptionState.NotSubscribed)
                || (!wasSubscribed && currentState == SubscriptionState.Subscribed))
            {
                wasSubscribed = currentState == SubscriptionState.Subscribed;
                if (onVIPStatusChanged != null)
                    onVIPStatusChanged(currentState == SubscriptionState.Subscribed);

                if (currentState == SubscriptionState.Subscribed)
                    AdsManager.instance.DisableAds();
                else
                    AdsManager.instance.EnableAds();

                if (currentState == SubscriptionState.Subscribed) // First purchase
                    foreach (var skin in SkinManager.instance.GetSkins("VIP"))
                        SkinManager.instance.UnlockSkin(skin, true);
            }

            // Example: cached true and live Undefined returns true with no event.
            if (currentState == SubscriptionState.Subscribed)
                return true;
            else if (currentState == SubscriptionState.NotSubscribed)
                return false;

            return wasSubscribed;
        }
    }

    public delegate void OnVIPStatusChanged(bool isVIP);

    public static OnVIPStatusChanged onVIPStatusChanged;

    private SubscriptionState GetCurrentState()
    {
        SubscriptionState subscriptionState = SubscriptionState.Undefined;

        if (initialized)
        {
            try
            {
                // A new manager is built from the product's receipt on every read of isVIP.
                SubscriptionManager subscriptionManager = new SubscriptionManager(subscriptionProduct, intro_json);
                SubscriptionInfo subscriptionInfo = subscriptionManager.getSubscriptionInfo();

                // Subscribed only when all three checks give definite answers. Any Unsupported
                // result counts as not subscribed.
                if (subscriptionInfo.isExpired() == Result.False &&
                    subscriptionInfo.isCancelled() == Result.False &&
                    subscriptionInfo.isSubscribed() == Result.True)
                    subscriptionState = SubscriptionState.Subscribed;
                else
                    subscriptionState = SubscriptionState.NotSubscribed;

            }
            catch (NullReceiptException e)
            {
                // A product without a receipt counts as not subscribed.
                Debug.Log("Exception thrown: " + e.Message + " -> considered unsubscribed");
                subscriptionState = SubscriptionState.NotSubscribed;
            }
            catch (Exception e)
            {
                // Other errors leave the state Undefined, so the cached value stands.
                Debug.Log("Exception thrown: " + e.Message);
            }
        }

        return subscriptionState;
    }

    protected override void OnAwake()
    {
        StartCoroutine(Initialize());
    }

    private IEnumerator Initialize()
    {
        // Polls every frame until the store listener reports ready.
        yield return new WaitUntil(delegate
        {
            return CodelessIAPStoreListener.initializationComplete;
        });

        subscriptionProduct = CodelessIAPStoreListener.Instance.StoreController.products.WithID(VIP_SUBSCRIPTION_ID);

        var intro_dictionary = CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IAppleExtensions>().GetIntroductoryPriceDictionary();
        // intro_json stays null when there is no dictionary or no entry for this product's store
        // id.
        intro_json = (intro_dictionary == null || !intro_dictionary.ContainsKey(subscriptionProduct.definition.storeSpecificId)) ? null : intro_dictionary[subscriptionProduct.definition.storeSpecificId];

        // Set before isVIP is read, so that read uses the live state.
        initialized = true;

        if (isVIP)
            StartCoroutine(GiveDailyRewardWhenAvailable());
    }

    private IEnumerator GiveDailyRewardWhenAvailable()
    {
        Debug.Log(LAST_DAILY_REWARD_KEY + lastDailyReward);

        // Today is midnight, and the stored date is a midnight too. A reward given today is next
        // offered on the following calendar day.
        if (DateTime.Today > lastDailyReward)
        {
            yield return new WaitUntil(IsPopupAvailable);

            AnimatedCurrencyPopup currencyPopup = PopupView.GetPopup<AnimatedCurrencyPopup>(true);
            currencyPopup.SetAmount(1000);
            currencyPopup.SetAutoClaim(false);
            PopupView.ShowPopup<AnimatedCurrencyPopup>(true, false);

            // Recorded only after the popup is shown, so quitting while waiting offers it again
            // next launch.
            lastDailyReward = DateTime.Today;
        }
    }

    private static bool IsPopupAvailable()
    {
        return PopupView.GetPopup<AnimatedCurrencyPopup>(true) != null;
    }
}

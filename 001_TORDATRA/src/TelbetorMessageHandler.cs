/*
 * Relays Telbetor promotion callbacks to static C# events: interstitial load, load failure and
 * close, the GDPR result, square readiness, and cross-promo load and close. Create makes one
 * persistent GameObject that carries this handler, and does nothing if that object already exists.
 * The private methods that take a string turn the text into a bool or ignore it. The
 * TelbetorCallbackBehaviour overrides raise the same GDPR and square events from typed arguments.
 */
using System;
using UnityEngine;


public class TelbetorMessageHandler : Telbetor.TelbetorCallbackBehaviour
{
    /// <summary>
    /// Holds the single handler object made by Create; Create checks it to avoid a second instance.
    /// </summary>
    private static GameObject _gameObject;

    public static event Action<bool> onInterstitielDidLoad;

    public static event Action onInterstitielDidFailToLoad;

    public static event Action<bool> onInterstitielDidClose;

    public static event Action<bool> onIsGdpr;

    public static event Action onSquareIsReady;

    public static event Action<bool> onCrossPromoLoaded;

    public static event Action onCrossPromoClosed;

    public static void Create()
    {
        if (_gameObject != null)
        {
            return;
        }

        _gameObject = new GameObject("TelbetorPromo", typeof(TelbetorMessageHandler));
        // Kept across scene loads so the handler stays alive for later callbacks.
        DontDestroyOnLoad(_gameObject);
    }

    /// <summary>
    /// The null check lets an event with no subscribers be raised without error.
    /// </summary>
    void InvokeEvent(Action func)
    {
        if (func != null)
        {
            func();
        }
    }

    void InvokeEvent(Action<bool> func, bool parameter)
    {
        if (func != null)
        {
            func(parameter);
        }
    }

    private void interstitielDidLoad(string message)
    {
        switch (message)
        {

            // Only the exact string "true" counts as true. "false", "True", null or any other text
            // all raise false.
            case "true":
                InvokeEvent(onInterstitielDidLoad, true);
                break;
            case "false":
            default:
                InvokeEvent(onInterstitielDidLoad, false);
                break;
        }
    }

    /// <summary>
    /// The message text is ignored; only the failure is reported.
    /// </summary>
    private void interstitielDidFailToLoad(string message)
    {
        InvokeEvent(onInterstitielDidFailToLoad);
    }

    private void interstitielDidClose(string message)
    {
        switch (message)
        {

            case "true":
                InvokeEvent(onInterstitielDidClose, true);
                break;
            case "false":
            default:
                InvokeEvent(onInterstitielDidClose, false);
                break;
        }
    }

    private void isGdpr(string message)
    {
        switch (message)
        {

            case "true":
                InvokeEvent(onIsGdpr, true);
                break;
            case "false":
            default:
                InvokeEvent(onIsGdpr, false);
                break;
        }
    }

    private void squareIsReady(string message)
    {
        InvokeEvent(onSquareIsReady);
    }

  
    public override void OnGDPRResult(Telbetor.TelbetorPromo.OnGDPRResultArgs args)
    {
        InvokeEvent(onIsGdpr, args.HasBeenAccepted);
    }

    public override void OnSquareReady()
    {
        InvokeEvent(onSquareIsReady);
    }

    public override void OnPromotionLoadResult(Telbetor.TelbetorPromo.OnPromotionResultArgs args)
    {
        // AlreadyLoaded and Loaded both count as loaded; any other result reports false.
        bool hasBeenLoaded = (args.PromotionResult == Telbetor.TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.AlreadyLoaded) ||
            (args.PromotionResult == Telbetor.TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.Loaded);
        InvokeEvent(onCrossPromoLoaded, hasBeenLoaded);
    }

    public override void OnPromotionClosed()
    {
        InvokeEvent(onCrossPromoClosed);
    }
}

// Stand-in for the Telbetor cross-promo and consent SDK: answers by native messages (SendMessage) to the GameObject "TelbetorPromo", as the native side does.
using System;
using System.Collections;
using UnityEngine;

namespace Telbetor
{
    public static class TelbetorPromo
    {
        /// <summary>The GameObject the native side sends its messages to.</summary>
        public const string GameObjectName = "TelbetorPromo";

        /// <summary>Host/test switch: whether a cross promotion is on offer (it then loads, shows, and is closed).</summary>
        public static bool promotionAvailable = true;
        /// <summary>Host/test switch: the player's answer to the consent popup.</summary>
        public static bool gdprAccepted = true;
        /// <summary>Host/test switch: whether this machine is in the GDPR area.</summary>
        public static bool inGdprCountry;

        private const float LoadSeconds = 0.5f, ShowSeconds = 1f, GdprAnswerSeconds = 1f;
        private static bool _isShowingPromotion;

        /// <summary>Loads a cross promotion and shows it (none with noAds); also readies the square.</summary>
        public static void RequestTelbetorPromo(bool noAds)
        {
            if (_isShowingPromotion && TelbetorNative.isRunning)
            {
                Send("promotionLoadResult", OnPromotionResultArgs.PromotionResultEnum.AlreadyLoaded.ToString());
                return;
            }
            TelbetorNative.After(LoadSeconds, () =>
            {
                if (noAds || !promotionAvailable)
                {
                    Send("interstitielDidFailToLoad", "");
                    Send("promotionLoadResult", (noAds ? OnPromotionResultArgs.PromotionResultEnum.NoAds : OnPromotionResultArgs.PromotionResultEnum.NotLoaded).ToString());
                    return;
                }
                _isShowingPromotion = true;
                Send("interstitielDidLoad", "true");
                Send("promotionLoadResult", OnPromotionResultArgs.PromotionResultEnum.Loaded.ToString());
                Send("squareIsReady", "true");
                TelbetorNative.After(ShowSeconds, () =>
                {
                    _isShowingPromotion = false;
                    Send("interstitielDidClose", "true");
                    Send("promotionClosed", "");
                });
            });
        }

        /// <summary>Outside the GDPR area unless the host says otherwise.</summary>
        public static bool IsInGDPRCountry()
        {
            return inGdprCountry;
        }

        /// <summary>Shows the consent popup; the player's answer comes back a moment later.</summary>
        public static void ShowGDPR()
        {
            TelbetorNative.After(GdprAnswerSeconds, () => Send("gdprResult", gdprAccepted ? "true" : "false"));
        }

        private static void Send(string method, string message)
        {
            GameObject receiver = GameObject.Find(GameObjectName);
            if (receiver != null)
            {
                receiver.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
            }
        }

        public class OnGDPRResultArgs
        {
            public bool HasBeenAccepted;
        }

        public class OnPromotionResultArgs
        {
            public enum PromotionResultEnum { Loaded, AlreadyLoaded, NotLoaded, NoAds }

            public PromotionResultEnum PromotionResult;
        }
    }

    /// <summary>Receives the SDK's native messages and passes the parsed results to the overridable callbacks.</summary>
    public class TelbetorCallbackBehaviour : MonoBehaviour
    {
        public virtual void OnGDPRResult(TelbetorPromo.OnGDPRResultArgs args) { }
        public virtual void OnSquareReady() { }
        public virtual void OnPromotionLoadResult(TelbetorPromo.OnPromotionResultArgs args) { }
        public virtual void OnPromotionClosed() { }

        private void gdprResult(string message)
        {
            OnGDPRResult(new TelbetorPromo.OnGDPRResultArgs { HasBeenAccepted = message == "true" });
        }

        private void promotionLoadResult(string message)
        {
            TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum result;
            if (!Enum.TryParse(message, out result)) result = TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.NotLoaded;
            OnPromotionLoadResult(new TelbetorPromo.OnPromotionResultArgs { PromotionResult = result });
        }

        private void promotionClosed(string message)
        {
            OnPromotionClosed();
        }
    }

    /// <summary>Plays the native side's delayed answers on a hidden object, in unscaled time.</summary>
    internal sealed class TelbetorNative : MonoBehaviour
    {
        private static TelbetorNative _instance;

        internal static bool isRunning { get { return _instance != null; } }

        internal static void After(float seconds, Action action)
        {
            if (_instance == null)
            {
                var go = new GameObject("TelbetorNative");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TelbetorNative>();
            }
            _instance.StartCoroutine(Run(seconds, action));
        }

        private static IEnumerator Run(float seconds, Action action)
        {
            yield return new WaitForSecondsRealtime(seconds);
            action();
        }
    }
}

namespace TelbetorMiniGameKit
{
    /// <summary>Placeholder: the game names this namespace (GameOverManager.cs) but uses none of its types.</summary>
    internal static class MiniGameKit { }
}

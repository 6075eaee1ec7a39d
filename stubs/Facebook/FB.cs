// Stand-in for the Facebook SDK's app activation (Facebook.Unity.FB): initializes at once and counts activations; no network.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>How many times the app was activated (a session start for Facebook).</summary>
        public static int activationCount { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            if (!IsInitialized)
            {
                UnityEngine.Debug.LogError("FB.ActivateApp called before FB.Init.");
                return;
            }
            activationCount++;
        }

        /// <summary>Host/test: not initialized, no activation (between tests).</summary>
        public static void Reset()
        {
            IsInitialized = false;
            activationCount = 0;
        }
    }
}

using System.Collections.Generic;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static TrickShotStart.Build;

namespace TrickShotStart
{
    /// <summary>
    /// The game's scenes, built from its own classes with the serialized values their code implies.
    /// Build index = order of registration: 0 the boot scene, then the UI scene "Views".
    /// </summary>
    public static class Scenes
    {
        /// <summary>The modes of MainProcess, index = UIManager.Screen.</summary>
        public static readonly string[] ModeNames = { "Start", "Game", "Revive", "Dead", "Success", "SkinSelection", "MissionsProgress", "Screenshot" };

        public static void Register()
        {
            SceneManager.Register("Boot", Boot);
            SceneManager.Register("Views", Views);
        }

        /// <summary>Registers the scenes, loads the boot scene and runs its first frame.</summary>
        public static void StartGame()
        {
            Register();
            SceneManager.LoadNow("Boot");
            Host.Step();
        }

        public static void Boot()
        {
            var modes = new Mode[ModeNames.Length];
            for (int i = 0; i < modes.Length; i++)
            {
                modes[i] = ScriptableObject.CreateInstance<Mode>();
                modes[i].name = ModeNames[i];
            }
            Add<MainProcess>("MainProcess", null).Set("_modes", modes).Set("_uiSceneName", "Views").Set("initialMode", 0);
            Make("EventSystem", null, typeof(EventSystem));
            Add<AnalyticsManager>("AnalyticsManager", null).Set("_adapters", new List<IAnalyticsAdapter>());
            Add<StatsManager>("StatsManager", null);
            Transform sound = Make("SoundManager", null).transform;
            Add<SoundManager>("Sfx", sound)
                .Set("_sfxSource", new List<AudioSource> { Add<AudioSource>("Sfx1", sound), Add<AudioSource>("Sfx2", sound) })
                .Set("_musicSource", Add<AudioSource>("Music", sound))
                .Set("_sfxs", Clips("button", "unlock", "tick_gacha", "Fx_CoinCollect", "explosion"));
        }

        public static void Views()
        {
            Transform canvas = Make("Canvas", null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster)).transform;
            var views = new List<ViewManager.ViewConfig>();
            ViewManager manager = canvas.gameObject.AddComponent<ViewManager>();
            Transform viewport = Make("Viewport", canvas).transform;
            Stretch(viewport);
            Make("SafeArea", viewport, typeof(SafeArea));

            CurrencyView currency = Add<CurrencyView>("CurrencyView", viewport);
            currency.Set("_currencyText", Label("Coins", currency.transform));
            views.Add(new ViewManager.ViewConfig { View = currency, ActiveOnStart = true });

            Transform hud = Make("Hud", viewport, typeof(SafeAreaAdapter), typeof(AheadOfSafeArea)).transform;
            Add<ScoreDisplay>("Score", hud).Set("_text", Label("ScoreText", hud, "0"));
            Add<BestScoreDisplay>("BestScore", hud).Set("_text", Label("BestScoreText", hud)).Set("_disableIfZero", true);
            Button(("PlayButton"), hud, typeof(SetModeButton)).GetComponent<SetModeButton>().Set("_modeId", 1);
            Button(("HomeButton"), hud, typeof(SetModeButton)).GetComponent<SetModeButton>().Set("_modeId", 0);

            manager.Set("m_Configs", views.ToArray());

            Transform splash = Make("SplashCanvas", null, typeof(Canvas)).transform;
            Make("Splash", splash, typeof(SplashScreen), typeof(SplashscreenTimer));
        }

        /// <summary>Blank placeholder clips, named as the game asks for them.</summary>
        public static AudioClip[] Clips(params string[] names)
        {
            var clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip { name = names[i], length = 1f };
            return clips;
        }

        private static void Stretch(Transform t)
        {
            var rt = (RectTransform)t;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
        }
    }
}

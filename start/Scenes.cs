/*
 * Registers the game's scenes and builds each one in code, creating objects and components and
 * filling their serialized fields through Set. StartGame registers the scenes, loads Boot and
 * steps the host once. Boot creates the session's managers, Classic builds the mode list
 * MainProcess runs, and Views builds the UI canvas. Each of these also calls the other areas'
 * partial methods in a fixed order, and the Views calls find objects by name that this file must
 * have made first. GameModes is the only shared static state: Register fills it, and Boot and
 * Classic read it.
 */
using System.Collections.Generic;
using TMPro;
using TrickShot;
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
    /// Build index = order of registration: 0 the boot scene (managers, splash), 1 the first game
    /// mode's scene (MainProcess and the run), the other modes' scenes, then the UI scene "Views"
    /// that MainProcess adds once.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>The modes of MainProcess, index = UIManager.Screen.</summary>
        public static readonly string[] ModeNames = { "Start", "Game", "Revive", "Dead", "Success", "SkinSelection", "MissionsProgress", "Screenshot" };

        /// <summary>The game modes (GameModesManager's list), assets shared by the scenes.</summary>
        public static List<GameMode> GameModes;

        /// <summary>
        /// GameModes is filled before any scene builds, because Boot and Classic hand it to their
        /// GameModesManager.
        /// </summary>
        public static void Register()
        {
            // The mode's scene name comes from its name, "Classic", which matches the scene
            // registered two lines below.
            GameModes = new List<GameMode> { GameModeAsset<GameMode>("classic", "Classic", new Color(1f, 0.6f, 0.1f)) };
            SceneManager.Register("Boot", Boot);
            SceneManager.Register("Classic", Classic);
            RegisterModes();
            SceneManager.Register("Views", Views);
        }

        /// <summary>
        /// One name fills the mode name, scene name and level prefix, so a mode's name must equal
        /// the name its scene is registered under.
        /// </summary>
        public static T GameModeAsset<T>(string id, string name, Color color) where T : GameMode
        {
            T mode = ScriptableObject.CreateInstance<T>();
            mode.name = name;
            mode.Set("_id", id).Set("_modeName", name).Set("_sceneName", name).Set("_levelPrefix", name).Set("_color", color);
            return mode;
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
            // This manager and the one in Classic are given the same GameModes list.
            Add<GameModesManager>("GameModesManager", null).Set("_gameModes", GameModes);
            Add<AnalyticsManager>("AnalyticsManager", null).Set("_adapters", new List<IAnalyticsAdapter> { ScriptableObject.CreateInstance<GameAnalyticsAdapter>() });
            Add<StatsManager>("StatsManager", null);
            // Resources.Load returns null when no "Localization" text asset sits in a Resources
            // folder, and the manager then receives that null.
            Add<LocalizationManager>("LocalizationManager", null).Set("_csv", Resources.Load<TextAsset>("Localization"));
            Transform sound = Make("SoundManager", null).transform;
            // Two effect sources and one music source share the SoundManager object. The effect
            // clips come from Clips, one per name.
            Add<SoundManager>("Sfx", sound)
                .Set("_sfxSource", new List<AudioSource> { Add<AudioSource>("Sfx1", sound), Add<AudioSource>("Sfx2", sound) })
                .Set("_musicSource", Add<AudioSource>("Music", sound))
                .Set("_sfxs", Clips("button", "unlock", "tick_gacha", "Fx_CoinCollect", "explosion"));
            // The area setups run after the core managers above. BootShop registers the skins that
            // ViewsShop later reads through SkinManager.instance.
            BootServices();
            BootShop();
            BootRewards();
            BootProgression();

            // The splash covers the loading; when it has faded, the last played mode opens.
            Transform splash = Make("SplashCanvas", null, typeof(Canvas)).transform;
            Make("Splash", splash, typeof(SplashScreen), typeof(SplashscreenTimer));
            BootModes(splash);
        }

        /// <summary>A game mode's scene: the modes of MainProcess (the Game mode plays the run) and the run itself.</summary>
        public static void Classic()
        {
            // One Mode is made per entry of ModeNames, eight in all. Index 1 (Game) gets
            // TSGameMode and the rest get plain Mode. The mode ids used elsewhere (0 Start, 1
            // Game, 5 SkinSelection) are these indexes.
            var modes = new Mode[ModeNames.Length];
            for (int i = 0; i < modes.Length; i++)
            {
                modes[i] = i == 1 ? ScriptableObject.CreateInstance<TSGameMode>() : ScriptableObject.CreateInstance<Mode>();
                modes[i].name = ModeNames[i];
            }
            // The current game mode is set before MainProcess's first mode shows the pages that read it (GameModeLabel).
            Add<GameModesManager>("GameModesManager", null).Set("_gameModes", GameModes);
            // initialMode 0 starts in the Start mode. _uiSceneName must match the scene registered
            // as "Views".
            Add<MainProcess>("MainProcess", null).Set("_modes", modes).Set("_uiSceneName", "Views").Set("initialMode", 0);
            GameplayRun();
        }

        // Each area of the game adds its objects to the scenes in its own file.
        static partial void BootServices();
        static partial void BootShop();
        static partial void BootRewards();
        static partial void BootProgression();
        static partial void GameplayRun();
        static partial void RegisterModes();
        static partial void BootModes(Transform splash);
        static partial void GameplayModes(Transform canvas, Gymnast gymnast, List<GameObject> levels);
        static partial void ViewsServices(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views);
        static partial void ViewsShop(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views);
        static partial void ViewsRewards(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views);
        static partial void ViewsProgression(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views);
        static partial void ViewsGame(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views);
        static partial void ViewsModes(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views);

        public static void Views()
        {
            // Buttons get pointer input only through an EventSystem in the scene.
            Make("EventSystem", null, typeof(EventSystem));
            Transform canvas = Make("Canvas", null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(DynamicFontInitializer)).transform;
            canvas.GetComponent<DynamicFontInitializer>().Set("_preAllocateOnAwake", true);
            // The 1080 by 1920 reference resolution is the same size PagePrefab gives its pages.
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            // The screen-space canvas covers the screen; the viewport, the safe area and the Hud stretch over it.
            Stretch(canvas);
            // Every area appends to this one list. It is copied into the ViewManager only at the
            // end, so a config added after that copy is not seen.
            var views = new List<ViewManager.ViewConfig>();
            ViewManager manager = canvas.gameObject.AddComponent<ViewManager>();
            Transform viewport = Make("Viewport", canvas).transform;
            Stretch(viewport);
            Stretch(Make("SafeArea", viewport, typeof(SafeArea)).transform);

            CurrencyView currency = Add<CurrencyView>("CurrencyView", viewport);
            currency.Set("_currencyText", Label("Coins", currency.transform));
            views.Add(new ViewManager.ViewConfig { View = currency, ActiveOnStart = true });

            // ActiveOnStart marks the views shown when the scene starts; the popup host is added
            // without it.
            views.Add(new ViewManager.ViewConfig { View = MenuView(viewport), ActiveOnStart = true });
            PopupView popups = Popups(viewport);
            views.Add(new ViewManager.ViewConfig { View = popups });
            NoticeView notices = Add<NoticeView>("NoticeView", viewport);
            // The notice gets its own label and a duration of 2, and its Animator is added to the
            // NoticeView object rather than the notice itself.
            Add<Notice>("Notice", notices.transform).Set("_text", Label("NoticeText", notices.transform)).Set("_duration", 2f)
                .Set("_animator", notices.gameObject.AddComponent<Animator>());
            views.Add(new ViewManager.ViewConfig { View = notices, ActiveOnStart = true });

            // The start screen's Hud and footer are views of the Start mode (mode 0), so not on screen during a run; the
            // mode view comes first, so that the other components wake with the object shown.
            Transform hud = Make("Hud", viewport, typeof(ModeViewGOSetActive), typeof(SafeAreaAdapter), typeof(AheadOfSafeArea)).transform;
            Stretch(hud);
            Add<ScoreDisplay>("Score", hud).Set("_text", Label("ScoreText", hud, "0"));
            Add<BestScoreDisplay>("BestScore", hud).Set("_text", Label("BestScoreText", hud)).Set("_disableIfZero", true);
            // SetModeButton ids are MainProcess mode indexes: 1 opens Game and 0 opens Start.
            Button("GameButton", hud, typeof(SetModeButton)).GetComponent<SetModeButton>().Set("_modeId", 1);
            Button("HomeButton", hud, typeof(SetModeButton)).GetComponent<SetModeButton>().Set("_modeId", 0);
            Button("SettingsButton", hud, typeof(SettingsPopupButton));
            // The tagline reads its text by the string id "continue". Its font is created in code
            // by name, with best fit on.
            LocalizedText tagline = Add<LocalizedText>("Tagline", hud).Set("_localizationIdStr", "continue");
            tagline.font = new Font("Arial");
            tagline.resizeTextForBestFit = true;

            // StartPages and GameScreen must exist before the area calls below, which find
            // StartPages/…, Hud and GameScreen by path.
            StartPages(viewport);
            Add<ModeViewGOSetActive>("GameScreen", viewport).Set("_mode", 1);

            ViewsServices(viewport, popups.transform, views);
            ViewsShop(viewport, popups.transform, views);
            ViewsRewards(viewport, popups.transform, views);
            ViewsProgression(viewport, popups.transform, views);
            ViewsGame(viewport, popups.transform, views);
            ViewsModes(viewport, popups.transform, views);
            // Written last, after every area has added its views.
            manager.Set("m_Configs", views.ToArray());

            // The UI scene is loaded once and lives for the whole session (MainProcess._uiSceneLoaded).
            foreach (GameObject root in SceneManager.GetSceneByName("Views").GetRootGameObjects()) Object.DontDestroyOnLoad(root);
        }

        /// <summary>The framework's pager: Home and Shop pages, tabs to each, and Back; closed from the Game mode (a run) until the Start mode.</summary>
        private static PageView MenuView(Transform parent)
        {
            // The pager shows in mode 0 (Start) and closes in mode 1 (Game).
            PageView view = Add<PageView>("MenuView", parent).Set("_showModeId", 0).Set("_closeModeId", 1);
            Transform content = Make("Content", view.transform).transform;
            Transform pages = Make("Pages", content, typeof(HorizontalLayoutGroup)).transform;
            view.GetComponent<ScrollRect>().content = (RectTransform)content;
            view.GetComponent<ScrollSnap>().Set("_scrollRect", view.GetComponent<ScrollRect>()).Set("_layoutGroup", pages.GetComponent<HorizontalLayoutGroup>());
            // HomePage is tied to mode 0 and ShopPage to mode 5, SkinSelection in ModeNames. The
            // tab ids below must equal these page names.
            view.Set("_pageContainer", pages).Set("_defaultPageId", "HomePage").Set("_pagesToExcludeOnSoftLaunch", new Page[0])
                .Set("_pages", new List<Page> { PagePrefab("HomePage", 0), PagePrefab("ShopPage", 5) });
            Button("ShopTab", view.transform, typeof(PageAccessorButton)).GetComponent<PageAccessorButton>().Set("_pageId", "ShopPage");
            Button("HomeTab", view.transform, typeof(PageAccessorButton)).GetComponent<PageAccessorButton>().Set("_pageId", "HomePage");
            Button("BackButton", view.transform, typeof(BackButton)).GetComponent<BackButton>().Set("_parentView", view);
            return view;
        }

        private static Page PagePrefab(string name, int modeId)
        {
            // Built with no parent at the canvas's reference size, then handed to Host.Prefab.
            Page page = Add<Page>(name, null).Set("_modeId", modeId);
            ((RectTransform)page.transform).sizeDelta = new Vector2(1080, 1920);
            Host.Prefab(page.gameObject);
            return page;
        }

        /// <summary>The popup host with the shared title, message and buttons, and its popups.</summary>
        private static PopupView Popups(Transform parent)
        {
            PopupView view = Add<PopupView>("PopupView", parent);
            // ViewsShop finds this Buttons object by name and adds the CanvasGroup that both draw
            // popups share.
            Transform buttons = Make("Buttons", view.transform).transform;
            Button main = Button("MainButton", buttons), additional = Button("AdditionalButton", buttons);
            Add<TextMeshProUGUI>("MainButtonText", main.transform);
            Add<TextMeshProUGUI>("AdditionalButtonText", additional.transform);
            view.Set("_title", Add<TextMeshProUGUI>("Title", view.transform)).Set("_message", Add<TextMeshProUGUI>("Message", view.transform))
                .Set("_mainButton", main).Set("_additionalButton", additional).Set("_closeButton", Button("CloseButton", view.transform))
                .Set("_fadeCanvasGroup", view.gameObject.AddComponent<CanvasGroup>());
            view.gameObject.AddComponent<PopupAnimationController>().Set("_animator", view.GetComponent<Animator>());

            Add<SimplePopup>("SimplePopup", view.transform);
            Add<ExitPopup>("ExitPopup", view.transform);
            // ViewsServices finds the SettingsButtons child through the path
            // SettingsPopup/SettingsButtons, so both names must stay as they are.
            SettingsPopup settings = Add<SettingsPopup>("SettingsPopup", view.transform);
            Transform controls = Make("SettingsButtons", settings.transform).transform;
            settings.Set("_settingsBtns", controls.gameObject);
            Toggle<ToggleSoundButton>("SoundToggle", controls, "sound_on", "sound_off");
            Toggle<ToggleVibrationButton>("VibrationToggle", controls, "vibration_on", "vibration_off");
            Button("CreditsButton", controls, typeof(CreditsButton)).GetComponent<CreditsButton>()
                .Set("_names", "Game design: the TrickShot team\nCode: the TORDATRA team").Set("_isInPopup", true);
            return view;
        }

        /// <summary>
        /// Each toggle uses the Image on its own button and a child label; on and off are
        /// localization string ids.
        /// </summary>
        private static void Toggle<T>(string name, Transform parent, string on, string off) where T : ToggleButton
        {
            T toggle = Button(name, parent, typeof(T)).GetComponent<T>();
            toggle.Set("_image", toggle.GetComponent<Image>()).Set("_text", Label(name + "Text", toggle.transform))
                .Set("_onTextIdString", on).Set("_offTextIdString", off);
        }

        /// <summary>TrickShot's start pages (Home, Inventory, Missions) and the footer that tabs them.</summary>
        private static void StartPages(Transform parent)
        {
            FCStartPageManager pager = Make("StartPages", parent, typeof(Image), typeof(FCStartPageManager)).GetComponent<FCStartPageManager>();
            Transform content = Make("StartContent", pager.transform).transform;
            Transform pages = Make("StartPageContainer", content, typeof(HorizontalLayoutGroup)).transform;
            Make("Mask", pager.transform, typeof(RectMask2D));
            pager.GetComponent<ScrollRect>().content = (RectTransform)content;
            pager.GetComponent<ScrollSnap>().Set("_scrollRect", pager.GetComponent<ScrollRect>()).Set("_layoutGroup", pages.GetComponent<HorizontalLayoutGroup>());
            // The order of ids sets both the page order in the container and the footer buttons'
            // index: Home is 0, the shop page 1 and Missions 2.
            string[] ids = { FCStartPageManager.PAGE_HOME, FCStartPageManager.PAGE_SHOP, FCStartPageManager.PAGE_MISSIONS };
            foreach (string id in ids)
            {
                if (id == FCStartPageManager.PAGE_SHOP) InventoryStartPage(pages);
                else if (id == FCStartPageManager.PAGE_HOME) Add<TSHomePage>(id, pages).Set("_modeId", 0);
                else MissionsStartPage(pages);
            }
            // The start pages show in mode 0 and close in mode 1.
            pager.Set("_pageContainer", pages).Set("_defaultPageId", FCStartPageManager.PAGE_HOME)
                .Set("_showModesId", new List<int> { 0 }).Set("_closeModeId", 1).Set("_pagesToExcludeOnSoftLaunch", new Page[0]);

            FooterButtonManager footer = Make("Footer", parent, typeof(ModeViewGOSetActive), typeof(CanvasGroup), typeof(FooterButtonManager)).GetComponent<FooterButtonManager>();
            footer.Set("_pageManager", pager).Set("_canvasGroup", footer.GetComponent<CanvasGroup>());
            // A button's name drops "Page" from its id, e.g. "InventoryPage" gives
            // FooterInventory, the name ViewsShop finds.
            for (int i = 0; i < ids.Length; i++)
                Button("Footer" + ids[i].Replace("Page", ""), footer.transform, typeof(FooterButtonScript), typeof(Animator)).GetComponent<FooterButtonScript>().index = i;
        }

        /// <summary>Blank placeholder clips, named as the game asks for them.</summary>
        public static AudioClip[] Clips(params string[] names)
        {
            // An empty names array gives an empty clip array.
            var clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip { name = names[i], length = 1f };
            return clips;
        }

        /// <summary>
        /// Anchors spanning 0 to 1 with a zero sizeDelta make the rect fill its parent exactly. The
        /// cast throws InvalidCastException for a transform that is not a RectTransform.
        /// </summary>
        private static void Stretch(Transform t)
        {
            var rt = (RectTransform)t;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
        }
    }
}

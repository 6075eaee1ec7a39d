using System.Collections.Generic;
using Cinemachine;
using TrickShot;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static TrickShotStart.Build;

namespace TrickShotStart
{
    /// <summary>
    /// The run: the game mode scene's managers, the screens of UIManager, the biker's intro, the
    /// gymnast and the levels it plays; in the Views, the in-game view and the play settings.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The run's part of the game mode scene. The screens have no Animator, so they enter and
        /// quit at once; the intro's Explode and JumpComplete come from the biker's clip, by its
        /// SendMessageAnimationEvent (the start's `anim Biker CallSendMessage JumpComplete`).
        /// </summary>
        static partial void GameplayRun()
        {
            Add<TimeManager>("TimeManager", null);
            // Before UIManager: its OnDestroy reaches UIManager.instance, so it must go first when the scene unloads.
            Add<SceneCompletionManager>("SceneCompletionManager", null);
            UIManager ui = Add<UIManager>("UIManager", null);
            GameManager game = Add<GameManager>("GameManager", null);
            Add<BonusManager>("BonusManager", null);
            var levels = new List<GameObject> { Level("Level1", 4), Level("Level2", 3) };
            Add<LevelGenerator>("LevelGenerator", null).Set("_levels", levels);
            Add<EnvironmentManager>("EnvironmentManager", null).Set("_backgroundPrefab", Host.Prefab(Make("Background", null, typeof(SpriteRenderer))));
            SceneAudioManager audio = Add<SceneAudioManager>("SceneAudioManager", null);
            audio.hopSnd = new List<AudioClip>(Clips("hop"));
            audio.grabSnd = new List<AudioClip>(Clips("grab"));
            audio.fallSnd = new List<AudioClip>(Clips("fall"));
            audio.boxSnd = new List<AudioClip>(Clips("box"));
            audio.hitSnd = new List<AudioClip>(Clips("hit"));
            audio.gruntSnd = new List<AudioClip>(Clips("grunt"));
            audio.coinSnd = new List<AudioClip>(Clips("coin"));

            Add<Image>("BGGradientImage", Make("BackgroundCanvas", null, typeof(Canvas)).transform);
            Transform canvas = Make("GameCanvas", null, typeof(Canvas), typeof(GraphicRaycaster)).transform;
            ui.screens = new List<GameObject>
            {
                StartScreen(canvas, ui),
                GameHud(canvas, ui),
                ReviveScreen(canvas, ui),
                RewardScreen("DeadScreen", "", canvas, 3, "NICE TRY!", "NOT BAD!"),
                RewardScreen("SuccessScreen", "Success", canvas, 4, "LEVEL COMPLETE!", "AWESOME!"),
                Make("SkinSelectionScreen", canvas),
                MissionsProgressScreen(canvas),
                Make("ScreenshotScreen", canvas),
            };
            ui.instructionLbl = Label("GrabInstruction", ui.screens[1].transform);

            MotoIntro();
            game.gymnast = Gymnast();
            GameplayModes(canvas, game.gymnast, levels);
        }

        /// <summary>The start screen, which fades in once, and its play button.</summary>
        private static GameObject StartScreen(Transform parent, UIManager ui)
        {
            StartScreen screen = Add<StartScreen>("StartScreen", parent);
            screen.canvasGroup = screen.gameObject.AddComponent<CanvasGroup>();
            Button("PlayButton", screen.transform).onClick.AddListener(ui.PlayGameButtonClicked);
            return screen.gameObject;
        }

        /// <summary>The run's own HUD: the grab instruction and the debug buttons of this development build.</summary>
        private static GameObject GameHud(Transform parent, UIManager ui)
        {
            Transform hud = Make("GameHud", parent).transform;
            Button("DebugResetButton", hud).onClick.AddListener(ui.Debug_Reset);
            Button("DebugSkipButton", hud).onClick.AddListener(ui.Debug_Skip);
            Button("DebugGreenScreenButton", hud).onClick.AddListener(ui.Debug_GreenScreenToggle);
            return hud.gameObject;
        }

        /// <summary>The revive offer: a continue (or skip) behind a video, and "no thanks" after its delay.</summary>
        private static GameObject ReviveScreen(Transform parent, UIManager ui)
        {
            ReviveScreen screen = Add<ReviveScreen>("ReviveScreen", parent).Set("_mode", 2);
            Transform s = screen.transform;
            RewardedLockedButton revive = VideoButton("ContinueButton", s, "ReviveUses");
            revive.onUnlockedClick.AddListener(screen.ReviveButtonClicked);
            Button noThanks = Button("NoThanksButton", s);
            noThanks.onClick.AddListener(ui.NoThanksButtonClicked);
            Label("NoThanksText", noThanks.transform, "No thanks");
            screen.titleLbl = Label("ReviveTitle", s);
            screen.titles = new List<string> { "SO CLOSE!", "ALMOST!" };
            screen.continueButtons = revive.gameObject;
            screen.continueLbl = Label("ContinueText", revive.transform);
            screen.noThanksButton = noThanks.gameObject;
            screen.continueTimer = Add<Image>("ContinueTimer", s);
            screen.continueCountdownTime = 5f;
            screen.noThanksAppearTime = 2f;
            return screen.gameObject;
        }

        /// <summary>A screen that counts the run's coins and bonuses and pays them, or a multiple behind a video.</summary>
        private static GameObject RewardScreen(string name, string prefix, Transform parent, int mode, params string[] titles)
        {
            RewardScreen screen = Add<RewardScreen>(name, parent).Set("_mode", mode);
            Transform s = screen.transform;
            Button claim = Button(prefix + "ClaimButton", s);
            claim.onClick.AddListener(screen.Claim);
            RewardedLockedButton claimX = VideoButton(prefix + "ClaimXButton", s, "ClaimXUses");
            claimX.onUnlockedClick.AddListener(screen.ClaimX2);
            screen.titleLbl = Label(prefix + "RewardTitle", s);
            screen.titles = new List<string>(titles);
            screen.claimBtn = claim.gameObject;
            screen.claimXBtn = claimX.gameObject;
            screen.mainButtonLbl = Label(prefix + "ClaimText", claim.transform);
            screen.mainButtonTextIfReward = "CLAIM";
            screen.mainButtonTextIfNoReward = "CONTINUE";
            screen.claimXLbl = Label(prefix + "ClaimXText", claimX.transform);
            screen.totalNumber = Label(prefix + "RewardTotal", s);
            // A run with nothing to pay claims itself.
            screen.autoClaimIfUnder = 1;
            screen.counterSnd = Clips("counter")[0];
            screen.coinExplodeAndGoToTotal = CoinFlight(prefix + "RewardCoins", s);
            screen.coinExplodeAndGoToTotal.totalTarget = Make(prefix + "RewardCoinsTarget", s).transform;
            return screen.gameObject;
        }

        /// <summary>Coins that burst from where they sit, then fly to a total.</summary>
        private static CoinExplodeAndGoToTotal CoinFlight(string name, Transform parent)
        {
            CoinExplodeAndGoToTotal coins = Add<CoinExplodeAndGoToTotal>(name, parent);
            coins.gameObject.AddComponent<Image>();
            coins.coinExplosionSnd = Clips("coin_explosion")[0];
            return coins;
        }

        /// <summary>A button that a rewarded video unlocks, then validates.</summary>
        private static RewardedLockedButton VideoButton(string name, Transform parent, string counterKey)
        {
            RewardedLockedButton button = Button(name, parent, typeof(RewardedLockedButton)).GetComponent<RewardedLockedButton>();
            GameObject lockImage = Make(name + "Lock", button.transform);
            return button.Set("lockImg", lockImage).Set("timesCounterKey", counterKey).Set("onUnlockedClick", new UnityEvent());
        }

        /// <summary>
        /// The biker rides in while blocks pass and the background scrolls; the building slides on
        /// launch, then the jump's clip raises Explode and JumpComplete on the biker.
        /// </summary>
        private static void MotoIntro()
        {
            MotoIntro intro = Add<MotoIntro>("MotoIntro", null);
            intro.motorbikeAnimator = Add<Animator>("Motorbike", intro.transform);
            intro.bikerAnimator = Add<Animator>("Biker", intro.transform);
            intro.bikerAnimator.gameObject.AddComponent<SendMessageAnimationEvent>().target = intro.gameObject;
            Make("Man1_LowTrunk", intro.bikerAnimator.transform).transform.localPosition = new Vector3(0f, 1f, 0f);
            intro.vCam = Add<CinemachineVirtualCamera>("IntroCamera", intro.transform);
            intro.explosion = Add<ParticleSystem>("Explosion", intro.transform);
            intro.explosion.gameObject.SetActive(false);
            intro.building = Make("Building", intro.transform).transform;
            intro.blockPrefab = Host.Prefab(Make("Block", null, typeof(MeshRenderer))).transform;
            intro.blockInitPos = new Vector3(50f, 0f, 0f);
            intro.motoLoopSnd = Clips("moto_loop")[0];
            intro.motoEndSnd = Clips("moto_end")[0];
            intro.explosionSnd = new List<AudioClip>(Clips("explosion"));
            intro.disableBuildingOnExplosion = true;
            intro.disableBuildingAfterDelay = 1f;
            intro.backgroundAdditionalContainers = new List<Transform>();
        }

        /// <summary>
        /// The player's gymnast, inactive until the intro's jump: its hands' hold, its trigger, and
        /// its body parts (named as the skins name them) that catch coins and hit boxes.
        /// </summary>
        private static Gymnast Gymnast()
        {
            GameObject root = Make("Gymnast", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(HingeJoint2D), typeof(GymnastAnatomy), typeof(TutorialTriggerer), typeof(Gymnast));
            Gymnast gymnast = root.GetComponent<Gymnast>();
            root.GetComponent<CircleCollider2D>().isTrigger = true;
            HingeJoint2D grip = root.GetComponent<HingeJoint2D>();
            grip.enabled = false;
            Transform legs = Make("Legs", root.transform, typeof(Rigidbody2D)).transform;
            gymnast.Set("_body", root.GetComponent<Rigidbody2D>()).Set("_legs", legs.GetComponent<Rigidbody2D>()).Set("_grip", grip);
            gymnast._bodyForce = 12f;
            gymnast._legForce = 4f;
            foreach (string part in new[] { "Man1_Head", "Man1_TopTrunk", "Man1_LowTrunk", "Hand_L", "Hand_R" })
                Make(part, root.transform, typeof(BoxCollider), typeof(GymnastBodyPartCollider));
            foreach (string part in new[] { "Man1_Tigh_L", "Man1_Tigh_R", "Man1_Foot_L", "Man1_Foot_R" })
                Make(part, legs, typeof(BoxCollider), typeof(GymnastBodyPartCollider));
            root.SetActive(false);
            return gymnast;
        }

        /// <summary>
        /// A level prefab: bars in a row (the last two a group, of which one only can be held),
        /// a coin by each of the first bars, a box, the finish line and the fall's death zone.
        /// </summary>
        private static GameObject Level(string name, int bars)
        {
            Transform level = Make(name, null).transform;
            var group = new List<Bar>();
            Transform multi = Make("MultiBar", level).transform;
            for (int i = 1; i <= bars; i++)
            {
                bool grouped = i > bars - 2;
                Bar bar = Add<Bar>("Bar" + i, grouped ? multi : level);
                bar.transform.position = new Vector3(i * 5f, 5f, 0f);
                bar.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                if (grouped)
                {
                    group.Add(bar);
                    continue;
                }
                Transform coin = Make("Coin" + i, level, typeof(Coin)).transform;
                coin.position = new Vector3(i * 5f + 2.5f, 6f, 0f);
                Make("Coin" + i + "Collider", coin, typeof(SphereCollider), typeof(Coin3DChildCollider)).GetComponent<SphereCollider>().isTrigger = true;
            }
            multi.gameObject.AddComponent<MultiBar>().bars = group;
            Make("Box", level, typeof(Rigidbody), typeof(BoxCollider), typeof(GroundBox));
            Make("FinishLine", level, typeof(LevelNodeFinishLine), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject death = Make("DeathZone", level, typeof(BoxCollider2D));
            death.tag = "DeathZone";
            death.GetComponent<BoxCollider2D>().isTrigger = true;
            return Host.Prefab(level.gameObject);
        }

        /// <summary>
        /// The run's part of the Views: the in-game view (close, +10 coins), the coins' flight for
        /// it, and the play settings (control mode, slow motion).
        /// </summary>
        static partial void ViewsGame(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views)
        {
            TSInGameView inGame = Make("InGameView", viewport, typeof(GraphicRaycaster), typeof(TSInGameView)).GetComponent<TSInGameView>();
            Button("CloseGameButton", inGame.transform).onClick.AddListener(inGame.CloseGame);
            Button("AddCashButton", inGame.transform).onClick.AddListener(inGame.AddCash);
            views.Add(new ViewManager.ViewConfig { View = inGame });

            // The coins' flight to the balance, which the other areas' rewards share.
            if (viewport.GetComponentInChildren<FCCurrencyView>(true) == null)
            {
                FCCurrencyView currency = Add<FCCurrencyView>("FCCurrencyView", viewport);
                currency.Set("_coinAnimation", CoinFlight("CurrencyViewCoins", currency.transform)).Set("_coinIconTransform", viewport.Find("CurrencyView/Coins"));
                views.Add(new ViewManager.ViewConfig { View = currency, ActiveOnStart = true });
            }

            Transform settings = popups.Find("SettingsPopup/SettingsButtons");
            Toggle<ToggleControlModeButton>("ControlModeButton", settings, "control_release", "control_tap");
            Toggle<ToggleSlowMotionButton>("SlowMotionButton", settings, "slow_motion_on", "slow_motion_off");
            Toggle toggle = Add<Toggle>("ControlModeToggle", settings);
            toggle.onValueChanged.AddListener(toggle.gameObject.AddComponent<ControlModeToggle>().SetControlMode);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SleekRender;
using TrickShot;
using TORDATRA.BrariDex;
using TORDATRA.BrariDex.Config;
using TORDATRA.BrariDex.Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.U2D;
using UnityEngine.UI;
using static TrickShotStart.Build;

namespace TrickShotStart
{
    /// <summary>
    /// The game modes beyond Classic, each with its scene and its levels and their moving parts; the
    /// skin set up on the gymnast and the glasses' tint; the first level's tutorial; in the Views, the
    /// modes' button, list and popups and the shop's demo camera; on the splash, the loading circle.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The other modes' scenes, after Classic's (build index 1) and before the Views, which
        /// MainProcess finds by name.
        /// </summary>
        static partial void RegisterModes()
        {
            SceneManager.Register("Swing", () => ModeScene("swing", SwingLevel("SwingLevel1", 3), SwingLevel("SwingLevel2", 4)));
            SceneManager.Register("Tower", () => ModeScene("tower", TowerLevel("TowerLevel1", 3), TowerLevel("TowerLevel2", 4)));
        }

        /// <summary>
        /// A mode's scene is Classic's with its own levels. Its GameModesManager lists its own mode
        /// first: the manager's Awake takes the first entry as the current mode (whose levels the
        /// level generator builds) and marks it played.
        /// </summary>
        private static void ModeScene(string id, params GameObject[] levels)
        {
            Classic();
            GameMode mode = GameModes.Find(m => m.id == id);
            var modes = new List<GameMode>(GameModes);
            modes.Remove(mode);
            modes.Insert(0, mode);
            Object.FindObjectOfType<GameModesManager>().Set("_gameModes", modes);
            Object.FindObjectOfType<LevelGenerator>().Set("_levels", new List<GameObject>(levels));
        }

        /// <summary>
        /// The modes unlocked in play, loaded with the boot scene since the skin mode lists the shop's
        /// skins: Swing once level 2 is reached in Classic, Tower once a social skin is unlocked. The
        /// character skins get their setup of the gymnast. A circle turns on the splash while it loads.
        /// </summary>
        static partial void BootModes(Transform splash)
        {
            Make("LoadingCircle", splash, typeof(Image), typeof(LoadingCircle));

            SkinData[] skins = Object.FindObjectOfType<SkinManager>().Tool_GetAllSkins();
            GameMode classic = GameModes[0];
            GameModes.Add(ModeAsset<GameModeUnlockAtLevel>("swing", "Swing", new Color(0.2f, 0.6f, 1f), mode => mode.Set("level", 2).Set("mode", classic)));
            var social = new List<SkinData>(new[] { "RiderFacebook", "BikeInstagram", "HelmetTwitter" }.Select(n => skins.First(s => s.name == n)));
            GameModes.Add(ModeAsset<GameModeUnlockWithSkin>("tower", "Tower", new Color(0.6f, 0.3f, 0.9f), mode => mode.Set("skins", social)));
            CharacterSkins(skins);
        }

        private static T ModeAsset<T>(string id, string name, Color color, System.Action<T> data) where T : GameMode
            => Host.Asset<T>(mode =>
            {
                mode.name = name;
                mode.Set("_id", id).Set("_modeName", name).Set("_sceneName", name).Set("_levelPrefix", name).Set("_color", color);
                data(mode);
            });

        /// <summary>
        /// What a character skin sets on the gymnast: its mesh (renderers named as the gymnast's, with
        /// their mesh, materials and place) and the physics and forces it overrides, none by default.
        /// The Facebook rider has a taller, heavier, bouncier head and jumps harder.
        /// </summary>
        private static void CharacterSkins(SkinData[] skins)
        {
            GameObject rider = SkinMesh("RiderMesh", 1f);
            foreach (TSSkinData skin in skins.OfType<TSSkinData>().Where(s => s.category == FCSkinData.CATEGORY_CHARACTER))
            {
                skin.mesh = rider;
                skin.overrideBodyPartsPhysic = new List<CharacterBodyPartPhysic>();
            }
            TSSkinData facebook = skins.OfType<TSSkinData>().First(s => s.name == "RiderFacebook");
            facebook.mesh = SkinMesh("RiderFacebookMesh", 1.2f);
            facebook.bodyForce = 15f;
            facebook.legForce = 6f;
            facebook.overrideBodyPartsPhysic.Add(new CharacterBodyPartPhysic { bodyPart = CharacterBodyPart.Head, mass = 2f, physicMaterial = new PhysicMaterial { name = "Rubber", bounciness = 0.8f } });
        }

        private static GameObject SkinMesh(string name, float headHeight)
        {
            Transform mesh = Make(name, null).transform;
            Transform head = Make("Man1_Head", mesh, typeof(MeshFilter), typeof(MeshRenderer)).transform;
            head.localPosition = new Vector3(0f, headHeight, 0f);
            head.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = name + "Head" };
            head.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = name + "Skin" } };
            return Host.Prefab(mesh.gameObject);
        }

        /// <summary>
        /// The modes' part of each mode scene: the gymnast's skin setup, its camera (LevelNode, which
        /// its clips switch on and off) and its joints' angle targets; the glasses' tint on the run's
        /// camera; the tutorial, whose triggers sit in the first level.
        /// </summary>
        static partial void GameplayModes(Transform canvas, Gymnast gymnast, List<GameObject> levels)
        {
            GameObject root = gymnast.gameObject;
            root.AddComponent<SkinSetup>().Set("skinCategory", FCSkinData.CATEGORY_CHARACTER);
            root.AddComponent<SkinSetupGymnastForceElement>();
            root.AddComponent<Animator>();
            root.AddComponent<LevelNode>();
            root.AddComponent<TargetAngleWorld>();
            GameObject head = root.transform.Find("Man1_Head").gameObject;
            head.AddComponent<MeshFilter>();
            head.AddComponent<MeshRenderer>();
            head.AddComponent<SkinSetupRendererElement>();
            head.AddComponent<SkinSetupLocalPositionElement>();
            foreach (string part in new[] { "Man1_Head", "Hand_L", "Hand_R" })
            {
                root.transform.Find(part).gameObject.AddComponent<Rigidbody>();
                root.transform.Find(part).gameObject.AddComponent<SkinSetupMassElement>();
            }
            GameObject legs = root.transform.Find("Legs").gameObject;
            legs.AddComponent<HingeJoint2D>().connectedBody = root.GetComponent<Rigidbody2D>();
            legs.AddComponent<TargetAngle>();

            Make("GameCamera", null, typeof(Camera), typeof(GlassesEffect)).GetComponent<GlassesEffect>()
                .Set("skinCategory", FCSkinData.CATEGORY_ACCESSORY)
                .Set("glasses", new List<Glasses> { new Glasses { skinId = "HelmetTwitter", glassesColor = new Color32(80, 170, 255, 255) } })
                .Set("sleekRenderSettings", ScriptableObject.CreateInstance<SleekRenderSettings>());

            TutorialManager tutorial = Add<TutorialManager>("TutorialManager", null);
            tutorial.instructionLbl = Label("TutorialInstruction", canvas);
            tutorial.steps = new List<GameObject> { Make("TutorialGrabStep", canvas, typeof(Image)), Make("TutorialJumpStep", canvas, typeof(Image)) };
            tutorial.instructionLbl.gameObject.SetActive(false);
            tutorial.steps.ForEach(step => step.SetActive(false));
            // Grab as the gymnast nears the first bar; jump on its second swing under it.
            TutorialStep("TutorialGrab", levels[0].transform, TutorialStepTrigger.TutorialType.Grab, 0, 1);
            TutorialStep("TutorialJump", levels[0].transform, TutorialStepTrigger.TutorialType.Jump, 1, 2);
            Host.Prefab(levels[0]);
        }

        private static void TutorialStep(string name, Transform level, TutorialStepTrigger.TutorialType type, int step, int entries)
        {
            TutorialStepTrigger trigger = Make(name, level, typeof(BoxCollider2D), typeof(TutorialStepTrigger)).GetComponent<TutorialStepTrigger>();
            trigger.GetComponent<BoxCollider2D>().isTrigger = true;
            trigger.tutorialType = type;
            trigger.stepIndex = step;
            trigger.nbEntersToTrigger = entries;
        }

        /// <summary>
        /// A level of the Swing mode: the run's level, then a bar moving up and down its hinges, a
        /// pendulum's bar held at its angle, and a rope of springy hinged nodes with a bar at its end,
        /// its sprite shape fitted to the nodes.
        /// </summary>
        private static GameObject SwingLevel(string name, int bars)
        {
            Transform level = Level(name, bars).transform;

            MovingBar moving = Add<MovingBar>("MovingBar", level);
            moving.transform.position = new Vector3(bars * 5f + 5f, 4f, 0f);
            moving.bar = LevelBar("MovingBarBar", moving.transform).gameObject.AddComponent<PositionSwing>();
            moving.bar.ease = Ease.Linear;
            moving.hingeOut = Add<SpriteRenderer>("HingeOut", moving.transform);
            moving.hingeIn = Add<SpriteRenderer>("HingeIn", moving.transform);
            moving.from = Vector2.zero;
            moving.to = new Vector2(0f, 3f);

            PerpetualPendulum pendulum = Add<PerpetualPendulum>("Pendulum", level);
            pendulum.transform.position = new Vector3(bars * 5f + 10f, 9f, 0f);
            pendulum.pendulumEnd = LevelBar("PendulumBar", pendulum.transform);
            pendulum.pendulumEnd.localPosition = new Vector3(0f, -4f, 0f);
            pendulum.targetAngle = 30f;

            Physics2DNodeChain rope = Add<Physics2DNodeChain>("Rope", level);
            rope.transform.position = new Vector3(bars * 5f + 15f, 9f, 0f);
            rope.start = Make("RopeStart", rope.transform, typeof(Rigidbody2D), typeof(SpriteShapeNode)).transform;
            rope.start.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            rope.end = LevelBar("RopeBar", rope.transform);
            rope.end.gameObject.AddComponent<Rigidbody2D>();
            rope.end.gameObject.AddComponent<SpriteShapeNode>();
            rope.end.localPosition = new Vector3(0f, -3f, 0f);
            rope.hasSpring = true;
            rope.springForce = 5f;
            rope.springAngle = 5f;
            rope.springDamper = 0.5f;
            // The editor's Setup, saved with the level: the nodes from start to end, each hinged to the one before.
            rope.Setup();
            SpriteShapeNodesFitter fitter = rope.gameObject.AddComponent<SpriteShapeNodesFitter>();
            fitter.spriteShapeController = rope.gameObject.AddComponent<SpriteShapeController>();
            fitter.tangentMode = ShapeTangentMode.Continuous;
            return Host.Prefab(level.gameObject);
        }

        private static Transform LevelBar(string name, Transform parent)
        {
            Bar bar = Add<Bar>(name, parent);
            bar.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            return bar.transform;
        }

        /// <summary>
        /// A level of the Tower mode: the run's level by a building stretched on its scaler, with a fan
        /// on its wall that keeps its own scale and turns, a coin at the tip of its blade, its turns
        /// counted; the walls' tiles take the mode's colour.
        /// </summary>
        private static GameObject TowerLevel(string name, int bars)
        {
            Transform level = Level(name, bars).transform;

            ClimbingBuilding building = Add<ClimbingBuilding>("ClimbingBuilding", level);
            building.transform.localPosition = new Vector3(bars * 5f + 8f, 0f, 0f);
            Transform scaler = Make("BuildingScaler", building.transform, typeof(MeshRenderer)).transform;
            scaler.localScale = new Vector3(1f, 4f, 1f);
            building.Set("leftEnd", Make("BuildingLeftEnd", building.transform).transform).Set("rightEnd", Make("BuildingRightEnd", building.transform).transform)
                .Set("buildingScaler", scaler).Set("renderer", scaler.GetComponent<MeshRenderer>())
                .Set("_finishLine", level.Find("FinishLine").GetComponent<LevelNodeFinishLine>()).Set("deathZone", level.Find("DeathZone"));

            TurnsCounter fan = Make("Fan", scaler, typeof(CancelParentScaling), typeof(TurnAround), typeof(TurnsCounter)).GetComponent<TurnsCounter>();
            fan.transform.localPosition = new Vector3(0f, 0.5f, 0f);
            fan.GetComponent<TurnAround>().Set("rotationAxis", new Vector3(0f, 0f, 180f));
            fan.axis = fan.transform;
            fan.turner = Make("FanTip", fan.transform).transform;
            fan.turner.localPosition = new Vector3(2f, 0f, 0f);
            Transform coin = Make("FanCoin", fan.turner, typeof(Coin)).transform;
            Make("FanCoinCollider", coin, typeof(SphereCollider), typeof(Coin3DChildCollider)).GetComponent<SphereCollider>().isTrigger = true;

            Tile wall = ScriptableObject.CreateInstance<Tile>();
            wall.name = "WallTile";
            Transform walls = Make("Walls", level, typeof(WallsColorSetter)).transform;
            walls.GetComponent<WallsColorSetter>().Set("m_defaultColor", Color.white).Set("m_color", new Color(0.6f, 0.3f, 0.9f))
                .Set("m_tiles", new[] { wall }).Set("m_tileMaps", new[] { Add<Tilemap>("WallTiles", walls) });
            return Host.Prefab(level.gameObject);
        }

        /// <summary>
        /// The modes' part of the Views. On the home page, the modes' button: the current mode's name,
        /// icon and colour, the badge of a mode unlocked and not played yet; a tap shows the modes'
        /// popup (the game's code shows it nowhere: the button's click does, as its scene would have
        /// it). The modes' popup lists one button per mode and frames the current one; the locked and
        /// unlocked popups go under the popup host. The shop's demo camera is a root of the Views.
        /// </summary>
        static partial void ViewsModes(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views)
        {
            Transform home = viewport.Find("StartPages/StartContent/StartPageContainer/" + FCStartPageManager.PAGE_HOME);
            Button modes = Button("GameModesButton", home, typeof(ContentSizeFitter), typeof(GameModeLabel), typeof(GameModeMenuBadge), typeof(Animator), typeof(ButtonTapTrigger));
            modes.GetComponent<GameModeLabel>().Set("nameLbl", Label("CurrentModeName", modes.transform))
                .Set("iconImg", Add<Image>("CurrentModeIcon", modes.transform)).Set("bgImg", modes.GetComponent<Image>());
            modes.GetComponent<GameModeMenuBadge>().Set("_icon", Label("GameModesBadge", modes.transform, "NEW").gameObject);
            modes.onClick.AddListener(() => PopupView.ShowPopup<GameModesPopup>());

            GameModesPopup popup = Add<GameModesPopup>("GameModesPopup", popups);
            var selection = (RectTransform)Add<Image>("GameModeSelection", popup.transform).transform;
            selection.localPosition = new Vector3(0f, -600f, 0f);
            Add<GameModesList>("GameModesList", popup.transform).Set("_gameModeButtonPrefab", GameModeButtonPrefab()).Set("_selection", selection);
            Add<GameModeLockedPopup>("GameModeLockedPopup", popups);
            Add<GameModeUnlockedPopup>("GameModeUnlockedPopup", popups);

            Make("ShopDemoCamera", null, typeof(Camera), typeof(ShopDemoCamera));
        }

        /// <summary>A mode's button: its name on its colour, its icon, and the lock shown while it is locked.</summary>
        private static GameModeButton GameModeButtonPrefab()
        {
            Button button = Button("GameModeButton", null, typeof(GameModeButton));
            ((RectTransform)button.transform).sizeDelta = new Vector2(600f, 150f);
            button.GetComponent<GameModeButton>().Set("_nameLbl", Label("GameModeName", button.transform)).Set("_iconImg", Add<Image>("GameModeIcon", button.transform))
                .Set("_bgImg", button.GetComponent<Image>()).Set("_lock", Label("GameModeLock", button.transform, "LOCKED").gameObject);
            Host.Prefab(button.gameObject);
            return button.GetComponent<GameModeButton>();
        }
    }
}

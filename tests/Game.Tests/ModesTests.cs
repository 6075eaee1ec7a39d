/*
 * Drives the start's game modes and the scenes they load through World's helpers. Each test seeds
 * PlayerPrefs or static fields first, calls Boot, then plays scripted Do commands and Wait steps,
 * and reads the results through Find, or through Field for private fields. Tests that use
 * UsePrefsFile save their prefs, Relaunch and Boot again to check what outlives a restart. TapMode
 * and Lock look up a mode's button by the text on its label, so they work whatever order the
 * buttons are made in.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using GameAnalyticsSDK;
using SleekRender;
using TMPro;
using TrickShot;
using TrickShotStart;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;
using static TrickShotStart.Build;

namespace Game.Tests
{
    /// <summary>
    /// The game modes and the modes' scenes in the start: choosing and unlocking modes, the levels'
    /// moving parts, the skin on the gymnast, the tutorial, the completion counters, the scene's
    /// sounds and the start pages.
    /// </summary>
    public class ModesTests : World
    {
        /// <summary>
        /// Reads the text of the UI Text found by that name.
        /// </summary>
        private static string TextOf(string name) => Find<Text>(name).text;

        /// <summary>
        /// A run only begins once the Biker animation's JumpComplete event is sent, and the test
        /// fires that event itself after the Play tap and a 0.3 second wait.
        /// </summary>
        private static void StartRun() => Do("tap PlayButton", "wait 0.3", "anim Biker CallSendMessage JumpComplete");

        /// <summary>A tap on the button of the mode so named, as the start's "tap GameModeButton(Clone) N".</summary>
        private static void TapMode(string mode)
        {
            // Only reachable tappable buttons are listed, so the index below counts the buttons as
            // the player can tap them.
            var named = ScreenText.Tappables().Where(b => b.name == "GameModeButton(Clone)" && ScreenText.Reachable(b)).ToList();
            // Player.Tap takes a 1-based index, hence the +1. A mode with no button makes
            // FindIndex give -1, so 0 is passed. A null result means the tap went through.
            Assert.Null(Player.Tap("GameModeButton(Clone)", named.FindIndex(b => b.GetComponentInChildren<Text>().text == mode) + 1));
        }

        /// <summary>
        /// Passing true to FindObjectsOfType also finds inactive buttons, so a lock can be read
        /// while its popup is hidden. _lock is a private field, read through Field.
        /// </summary>
        private static GameObject Lock(string mode)
            => (GameObject)Field(Object.FindObjectsOfType<GameModeButton>(true).First(b => b.GetComponentInChildren<Text>(true).text == mode), "_lock");

        [Fact]
        public void TheModesPopupListsEveryModeAndAnUnlockedOneLoadsItsSceneWhichTheNextLaunchReopens()
        {
            // Keeps PlayerPrefs in a file, so the Save and Relaunch at the end carry the last
            // played mode over to the next Boot.
            UsePrefsFile();
            PlayerPrefs.SetInt("ClassicCurrentLevel", 1);
            // Swing starts unlocked. Classic already has a current level, which the Swing scene
            // must not take over.
            PlayerPrefs.SetInt("SwingUnlocked", 1);
            Boot();
            Do("tap GameModesButton", "wait 0.1");
            Assert.Equal("GAME MODES", Find<TextMeshProUGUI>("Title").text);
            GameModeButton[] buttons = Object.FindObjectsOfType<GameModeButton>();
            Assert.Equal(new[] { "Classic", "Swing", "Tower" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
            // Only Tower's lock shows: Classic is always open and Swing was unlocked above.
            Assert.Equal(new[] { false, false, true }, buttons.Select(b => ((GameObject)Field(b, "_lock")).activeSelf));
            // Each button takes the colour of its GameMode entry. Index 2 is Tower.
            Assert.Equal(Scenes.GameModes[2].color, buttons[2].GetComponent<Image>().color);
            var frame = (RectTransform)Find<Image>("GameModeSelection").transform;
            // The selection frame sits on the first button, Classic, at a fixed size of 615 by
            // 165.
            Assert.Equal((buttons[0].transform.position, new Vector2(615f, 165f)), (frame.position, frame.sizeDelta));

            // A locked mode opens the locked popup and loads nothing. Its message names the skins
            // that unlock Tower.
            TapMode("Tower");
            Assert.IsType<GameModeLockedPopup>(PopupView.currentPopup);
            Assert.Equal(("Mode Locked", "Unlock RiderFacebook, BikeInstagram or HelmetTwitter to play Tower mode"), (Find<TextMeshProUGUI>("Title").text, Find<TextMeshProUGUI>("Message").text));
            // MainButton on the locked popup returns to the modes popup, not to the start.
            Do("tap MainButton");
            Assert.IsType<GameModesPopup>(PopupView.currentPopup);

            // An unlocked mode closes the popup and loads the scene named after the mode.
            TapMode("Swing");
            Wait(0.1f);
            Assert.Null(PopupView.currentPopup);
            Assert.Equal("Swing", SceneManager.GetActiveScene().name);
            // Swing's first level: the level of Classic read before was not kept.
            Assert.NotNull(GameObject.Find("SwingLevel1(Clone)"));
            // The count of mode changes is 2 at this point, and the analytics event below carries
            // the same count.
            Assert.Equal(("swing", 2), (PlayerPrefs.GetString("lastPlayedMode"), PlayerPrefs.GetInt("nbTimesChangedMode")));
            Assert.Contains(GameAnalytics.events, e => e.StartsWith("design SelectGameMode:swing:2th time changed"));
            // The modes button now shows the current mode's name, and its colour is the one Swing
            // has in Scenes.GameModes.
            Assert.Equal(("Swing", Scenes.GameModes[1].color), (TextOf("CurrentModeName"), Find<Button>("GameModesButton").GetComponent<Image>().color));

            PlayerPrefs.Save();
            // Relaunch drops the running game, so the next Boot can only learn the mode from the
            // saved prefs.
            Relaunch();
            Boot();
            Assert.Equal("Swing", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ModesUnlockAtTheirLevelInTheirSourceModeOrWithOneOfTheirSkinsAndTheBadgeShowsWhileOneIsUnplayed()
        {
            Boot();
            var unlocked = new List<string>();
            // The handler collects the id of every unlock. The Distinct calls below let an id be
            // reported more than once without failing the test.
            GameModesManager.OnModeUnlocked += mode => unlocked.Add(mode.id);
            GameObject badge = (GameObject)Field(Find<GameModeMenuBadge>(), "_icon");
            Assert.False(badge.activeSelf);
            // The first skip, in Classic, reaches a level that is still too low, so nothing
            // unlocks.
            Do("tap DebugSkipButton", "wait 1.1");
            Assert.Empty(unlocked);
            // The second skip reaches Swing's unlock level in its source mode. SwingUnlocked is
            // saved and the menu badge shows while Swing has not been played.
            Do("tap DebugSkipButton", "wait 0.1");
            Assert.Equal(new[] { "swing" }, unlocked.Distinct());
            Assert.Equal((1, true), (PlayerPrefs.GetInt("SwingUnlocked"), badge.activeSelf));

            Do("tap MainButton", "tap GameModesButton", "wait 0.1");
            Assert.False(Lock("Swing").activeSelf);
            TapMode("Classic");
            // Equipping the Facebook skin unlocks Tower without any level, because a Tower skin is
            // one of its unlock conditions.
            Do("tap FooterInventory", "tap FacebookItem", "wait 2.5");
            Assert.Equal(new[] { "swing", "tower" }, unlocked.Distinct());
            Assert.False(Lock("Tower").activeSelf);
        }

        [Fact]
        public void AStoredModeThatNoLongerExistsOpensTheFirstMode()
        {
            // A stored id that matches no mode falls back to the first mode in the list, Classic.
            PlayerPrefs.SetString("lastPlayedMode", "halfpipe");
            Boot();
            Assert.Equal("Classic", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheModesButtonAndListLeaveTheModesEventsWhenDestroyed()
        {
            Boot();
            Do("tap GameModesButton", "wait 0.1");
            Object.Destroy(Find<GameModeLabel>().gameObject);
            Object.Destroy(Find<GameModesList>().gameObject);
            // One frame lets the Destroy calls take effect. After that, HoldsDestroyed checks that
            // no handler on each static event still belongs to a destroyed object.
            Host.Step();
            Assert.False(HoldsDestroyed(typeof(SceneManager), "activeSceneChanged"));
            Assert.False(HoldsDestroyed(typeof(GameModesManager), "OnModeSelected"));
            Assert.False(HoldsDestroyed(typeof(GameModesManager), "OnModeUnlocked"));
        }

        [Fact]
        public void LevelsReachedInAnotherModeDoNotUnlockALevelMode()
        {
            // Starts in Tower, so the two skips below move Tower's level and not Classic's.
            PlayerPrefs.SetString("lastPlayedMode", "tower");
            Boot();
            Do("tap DebugSkipButton", "wait 1.1", "tap DebugSkipButton", "wait 0.1");
            // Tower reaches level 2, yet Swing (GameModes[1]) stays locked, because only levels in
            // Swing's source mode count toward it.
            Assert.Equal((2, false), (PlayerPrefs.GetInt("TowerCurrentLevel"), Scenes.GameModes[1].isUnlocked));
        }

        [Fact]
        public void TheSelectedSkinsSetUpTheGymnastAndTheGlassesTintTheScreen()
        {
            Boot();
            // The glasses effect writes into these SleekRender settings, so the colourise flag
            // shows whether the screen is tinted.
            var settings = (SleekRenderSettings)Field(Find<GlassesEffect>(), "sleekRenderSettings");
            Assert.False(settings.colorizeEnabled);
            // Facebook then Twitter items are equipped, each with a 2.5 second wait. Only after
            // this is colourise turned on, with the tint checked below.
            Do("tap FooterInventory", "tap FacebookItem", "wait 2.5", "tap MainButton", "tap TwitterItem", "wait 2.5");
            Assert.Equal((true, (Color)new Color32(80, 170, 255, 255)), (settings.colorizeEnabled, settings.colorize));

            Do("tap FooterHome");
            // The gymnast exists only once a run has started, so its skin is checked after
            // StartRun.
            StartRun();
            Gymnast gymnast = GameManager.instance.gymnast;
            Transform head = gymnast.transform.Find("Man1_Head");
            Assert.Equal(("RiderFacebookMeshHead", "RiderFacebookMeshSkin"), (head.GetComponent<MeshFilter>().mesh.name, head.GetComponent<MeshRenderer>().materials.Single().name));
            // The skin places the head at a local height of 1.2 and gives it a mass of 2 with a
            // Rubber material, while a hand stays at mass 1.
            Assert.Equal(1.2f, head.localPosition.y, 3);
            Assert.Equal((2f, "Rubber"), (head.GetComponent<Rigidbody>().mass, head.GetComponent<Collider>().material.name));
            Assert.Equal(1f, gymnast.transform.Find("Hand_L").GetComponent<Rigidbody>().mass);
            // The skin also sets the gymnast's body and leg forces.
            Assert.Equal((15f, 6f), (gymnast._bodyForce, gymnast._legForce));
        }

        [Fact]
        public void TheSwingLevelsBarMovesItsPendulumHoldsItsAngleAndItsRopeSpringsBackWithItsShapeFitted()
        {
            PlayerPrefs.SetString("lastPlayedMode", "swing");
            Boot();
            Transform bar = Find<PositionSwing>().transform;
            // The sprite sizes of the swing's two hinge parts are fitted by the level when the
            // scene is set up.
            Assert.Equal((new Vector2(1.28f, 8.5f), new Vector2(1.28f, 22.5f)), (Find<SpriteRenderer>("HingeOut").size, Find<SpriteRenderer>("HingeIn").size));
            float y = bar.localPosition.y;
            Wait(1f);
            // The bar rises about 1 unit over 1 second, checked to one decimal place.
            Assert.Equal(y + 1f, bar.localPosition.y, 1);

            Transform pendulum = Find<PerpetualPendulum>().transform;
            // The bar sits 2 units right of and 3.464 below the pendulum's pivot, which is 4 units
            // away, since 2² + 3.464² ≈ 16.
            Assert.Equal(2f, Find<Transform>("PendulumBar").position.x - pendulum.position.x, 3);
            Assert.Equal(-3.464f, Find<Transform>("PendulumBar").position.y - pendulum.position.y, 3);

            Transform node = Find<Transform>("Node 1");
            Rigidbody2D body = node.GetComponent<Rigidbody2D>();
            // A 10 degree tilt adds no torque, but 30 degrees adds a negative one that turns the
            // node back. The node is left alone inside some range of angles and pushed back beyond
            // it.
            node.localEulerAngles = new Vector3(0f, 0f, 10f);
            Wait(0.1f);
            Assert.Equal(0f, body.addedTorque);
            node.localEulerAngles = new Vector3(0f, 0f, 30f);
            Wait(0.1f);
            Assert.True(body.addedTorque < 0f);

            Spline spline = Find<SpriteShapeController>().spline;
            // The chain's nodes in hierarchy order give the rope's shape: start, two nodes, then
            // the bar.
            Assert.Equal(new[] { "RopeStart", "Node 1", "Node 2", "RopeBar" }, Find<Physics2DNodeChain>().GetComponentsInChildren<SpriteShapeNode>().Select(n => n.name));
            node.localPosition += Vector3.right;
            Wait(0.1f);
            Assert.Equal(4, spline.GetPointCount());
            // After a node moves, the spline keeps its four points and its point 1 follows that
            // node.
            Assert.Equal(node.localPosition, spline.GetPosition(1));
        }

        [Fact]
        public void TheTowerLevelsFanTurnsCountingItsTurnsAtItsOwnScaleAndItsWallsTakeTheirColour()
        {
            PlayerPrefs.SetString("lastPlayedMode", "tower");
            Boot();
            TurnsCounter fan = Find<TurnsCounter>();
            int turns = fan.GetTurnCount();
            Wait(5f);
            // Over 5 seconds the fan's counter goes up by exactly 2 turns.
            Assert.Equal(turns + 2, fan.GetTurnCount());
            Assert.Equal(new Vector3(1f, 0.25f, 1f), fan.transform.localScale);
            // The walls' setter holds a single tile. The tile takes the colour checked below, and
            // the WallTiles map stays inactive.
            Tile tile = ((Tile[])Field(Find<WallsColorSetter>(), "m_tiles")).Single();
            Assert.Equal((new Color(0.6f, 0.3f, 0.9f), false), (tile.color, Find<Tilemap>("WallTiles").gameObject.activeSelf));
        }

        [Fact]
        public void TheBoxReportsAGymnastsHitWithItsForceTheGymnastsClipsSwitchItsCameraAndItsJointsRestUntilTargeted()
        {
            Boot();
            StartRun();
            var hits = new List<float>();
            // OnBoxHit passes the hit's force, so a contact scripted with force 12 is reported as
            // 12.
            GroundBox.OnBoxHit += hits.Add;
            Do("contact Man1_Head Box 12");
            Assert.Equal(new[] { 12f }, hits);

            Gymnast gymnast = GameManager.instance.gymnast;
            // The gymnast's animation events turn its virtual camera on, set to follow the
            // gymnast, and then off again.
            Do("anim Gymnast ActivateVirtualCam");
            CinemachineVirtualCamera cam = gymnast.GetComponent<CinemachineVirtualCamera>();
            Assert.Equal((gymnast.transform, true), (cam.Follow, cam.enabled));
            Do("anim Gymnast UnactivateVirtualCam");
            Assert.False(cam.enabled);

            TargetAngle legs = gymnast.GetComponentInChildren<TargetAngle>();
            HingeJoint2D joint = legs.GetComponent<HingeJoint2D>();
            // The legs' TargetAngle stays disabled until StartTargettingAngle is called.
            Assert.False(legs.enabled);
            legs.StartTargettingAngle(40f, 2f, 100f, 5f);
            Wait(0.1f);
            // With target 40 and second argument 2 the motor speed is 80, the torque is the third
            // argument (100), and the joint's upper limit becomes the target.
            Assert.Equal((80f, 100f, true, 40f), (joint.motor.motorSpeed, joint.motor.maxMotorTorque, joint.useMotor, joint.limits.max));
            // Stopping turns the motor off and sets the upper limit back to 0.
            legs.StopTargetAngle();
            Assert.Equal((false, 0f), (joint.useMotor, joint.limits.max));
        }

        [Fact]
        public void TheSplashsCircleTurnsWhileItLoadsAndTheModesButtonPlaysItsTap()
        {
            // StartGame is used instead of Boot so the splash's loading circle can be seen before
            // the views are up.
            Scenes.StartGame();
            Transform circle = Find<LoadingCircle>().transform;
            float angle = circle.eulerAngles.z;
            Wait(0.3f);
            // The circle turns 60 degrees in 0.3 seconds, or 200 degrees a second, checked to one
            // decimal place.
            Assert.Equal(angle + 60f, circle.eulerAngles.z, 1);
            UntilViewsAreUp();
            Do("tap GameModesButton");
            Assert.True(Find<Animator>("GameModesButton").IsTriggerSet("Tapped"));
        }

        [Fact]
        public void TheTutorialsStepsLaunchAfterTheirEntriesAndStopTimeUntilTheControlModesPressOrRelease()
        {
            Boot();
            StartRun();
            Wait(1f);
            // The grab step shows only after the run has gone on for a second and the gymnast
            // touches its trigger. It then stops time at timeScale 0.
            Do("contact Gymnast TutorialGrab");
            Assert.Equal((0f, "PRESS & HOLD TO GRAB", true), (Time.timeScale, TextOf("TutorialInstruction"), Find<Image>("TutorialGrabStep").gameObject.activeSelf));
            // In the default control mode, a hold answers the grab step. Time resumes at 1.1, the
            // game's running scale here, not 1.
            Do("wait 0.5", "hold");
            Assert.Equal((1.1f, false), (Time.timeScale, Find<Image>("TutorialGrabStep").gameObject.activeSelf));

            // The first TutorialJump contact after the bar leaves time running. Only the second
            // contact stops time for the jump step.
            Do("contact Gymnast Bar1", "contact Gymnast TutorialJump");
            Assert.Equal(1.1f, Time.timeScale);
            Do("contact Gymnast TutorialJump");
            Assert.Equal((0f, "RELEASE TO JUMP"), (Time.timeScale, TextOf("TutorialInstruction")));
            Do("release");
            // The release ends the tutorial and hides its instruction text.
            Assert.Equal((1.1f, false), (Time.timeScale, Find<Text>("TutorialInstruction").gameObject.activeSelf));
        }

        [Fact]
        public void InTapToJumpTheGrabStepAsksForTheRelease()
        {
            // controlMode is static, so setting it before Boot makes the whole run use
            // tap-to-jump.
            Gymnast.controlMode = Gymnast.ControlMode.TapToJump;
            Boot();
            StartRun();
            Wait(1f);
            // The hold happens before the grab trigger, so in this mode the step asks for the
            // release instead.
            Do("hold", "contact Gymnast TutorialGrab");
            Assert.Equal((0f, "RELEASE TO GRAB"), (Time.timeScale, TextOf("TutorialInstruction")));
            Do("release");
            Assert.Equal(1.1f, Time.timeScale);
        }

        [Fact]
        public void TheRunsDeedsCountTowardAchievementsAndTodaysMissionsWhichMarkTheRunAsProgressed()
        {
            // The start's scenes, with progression data of this test's own: an achievement per completion, three missions today.
            var data = ScriptableObject.CreateInstance<ProgressionData>();
            // One achievement per CompletionType, each with a single level of objective 100, so
            // counts of 1 reached in this run stay well below it.
            data.Achievements = System.Enum.GetNames(typeof(FCCompletions.CompletionType))
                .Select(n => new AchievementData { Name = n, Levels = new[] { new AchievementLevel { Objective = 100 } } }).ToArray();
            // No player levels, so XP from this run passes none.
            data.PlayerLevels = new PlayerLevel[0];
            // Three missions, each marked for the first day with objective 1, so a single deed of
            // each kind completes it.
            data.Missions = new[] { "GetCoin", "GrabBar", "Fall" }
                .Select(n => new MissionData { Name = n, FirstDayMission = true, Levels = new[] { new AchievementLevel { Objective = 1, Reward = 10 } } }).ToArray();
            // Only Classic is listed, so the boot opens the Classic scene registered below.
            Scenes.GameModes = new List<GameMode> { Scenes.GameModeAsset<GameMode>("classic", "Classic", Color.white) };
            // Boot is registered to also give the progression this data. The ?? adds a
            // ProgressionManager when the boot scene holds none.
            SceneManager.Register("Boot", () =>
            {
                Scenes.Boot();
                (Object.FindObjectOfType<ProgressionManager>() ?? Add<ProgressionManager>("ProgressionManager", null)).Data = data;
            });
            SceneManager.Register("Classic", Scenes.Classic);
            SceneManager.Register("Views", Scenes.Views);
            SceneManager.LoadNow("Boot");
            UntilViewsAreUp();
            ProgressionManager progression = ProgressionManager.instance;

            Do("tap FooterInventory", "tap FacebookItem", "wait 2.5", "tap MainButton", "tap FooterHome");
            StartRun();
            // Starting a run alone does not count as progress. The first coin caught does.
            Assert.False(SceneCompletionManager.instance.hasProgressed);
            Do("contact Gymnast Coin1");
            Assert.True(SceneCompletionManager.instance.hasProgressed);
            // Grabs a bar, jumps with hold and release, hits the box with the head at force 12,
            // then falls into the death zone.
            Do("contact Gymnast Bar1", "hold", "release", "contact Man1_Head Box 12", "contact Gymnast DeathZone");
            // The bonuses are triggered directly on the manager, without playing a perfect or fast
            // move.
            BonusManager.instance.OnBonusTriggered("PERFECT");
            BonusManager.instance.OnBonusTriggered("SPEED");

            // Claimed missions count once the missions page claims them (the progression's part).
            Assert.All(data.Achievements, a => Assert.Equal((a.Name, a.Name == "DoMissions" ? 0 : 1), (a.Name, progression.GetAchievementProgression(a))));
            // Each mission of the test's data has been done once by the deeds above.
            Assert.All(data.Missions, m => Assert.Equal((m.Name, 1), (m.Name, progression.GetMissionProgression(m))));
        }

        [Fact]
        public void TheRunsDeedsPlayTheirSoundsAndAHardHitGruntsAtMostOnceASecond()
        {
            Boot();
            StartRun();
            List<AudioClip> played = Find<AudioSource>("Sfx1").played;
            // Only the sounds played from this point are compared, so sounds from the boot and run
            // start don't count.
            int from = played.Count;
            Do("contact Gymnast Coin1", "contact Gymnast Bar1", "hold", "release", "contact Man1_Head Box 12", "contact Man1_Head Box 12", "contact Man1_Head Box 1",
                "wait 1", "contact Man1_Head Box 12", "contact Gymnast DeathZone");
            // The first force-12 hit plays hit, grunt and box. The second, within a second, plays
            // no grunt. The force-1 hit plays nothing. After the one second wait, the next
            // force-12 hit grunts again.
            Assert.Equal(new[] { "coin", "grab", "hop", "hit", "grunt", "box", "hit", "box", "hit", "grunt", "box", "fall" }, played.Skip(from).Select(c => c.name));
        }

        [Fact]
        public void TheStartPagesLogTheFocusedPageSetTheEffectsVolumeAndTheShopCameraAndTheFooterFollowsASwipe()
        {
            Boot();
            AudioSource sfx = Find<AudioSource>("Sfx1");
            Camera shop = Find<ShopDemoCamera>().GetComponent<Camera>();
            // On the home page, effects play at full volume and the shop camera is off.
            Assert.Equal((1f, false), (sfx.volume, shop.enabled));
            Do("tap FooterInventory");
            // The inventory page turns effects down to 0.3 and turns on the shop camera that shows
            // the skins.
            Assert.Equal((0.3f, true), (sfx.volume, shop.enabled));
            Assert.Contains("design HomeScreenFocus:InventoryPage 0", GameAnalytics.events);
            Do("tap FooterMissions");
            // The missions page keeps the volume lowered but turns the shop camera off again.
            Assert.Equal((0.3f, false), (sfx.volume, shop.enabled));
            Do("tap FooterHome");
            Assert.Equal((1f, false), (sfx.volume, shop.enabled));

            // A swipe to the left across most of the screen.
            GameObject pager = FCStartPageManager.instance.gameObject;
            // The swipe is sent straight to the pager as pointer events, starting at (500, 900).
            var data = new PointerEventData(EventSystem.current) { position = new Vector2(500f, 900f) };
            ExecuteEvents.Execute(pager, data, ExecuteEvents.beginDragHandler);
            // A drag of 1000 pixels to the left moves the pager one page on, from home to
            // inventory.
            data.position -= new Vector2(1000f, 0f);
            ExecuteEvents.Execute(pager, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(pager, data, ExecuteEvents.endDragHandler);
            // One frame lets the pager settle on its page and tell the footer.
            Host.Step();
            Animator home = Find<Animator>("FooterHome"), inventory = Find<Animator>("FooterInventory");
            // The footer follows the swipe: inventory gets Enter and home gets Quit, and the
            // inventory page's volume and camera apply.
            Assert.Equal((true, false, false, true), (inventory.IsTriggerSet("Enter"), inventory.IsTriggerSet("Quit"), home.IsTriggerSet("Enter"), home.IsTriggerSet("Quit")));
            Assert.Equal((0.3f, true), (sfx.volume, shop.enabled));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using TrickShot;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;
using static TrickShotStart.Build;

namespace TrickShotStart
{
    /// <summary>
    /// Progression: the daily missions, achievements and player levels with their data, the missions
    /// and achievements pages, the missions screen after a run, the notices, the missions badge, the
    /// coin flights to the balance and the debug menu.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Localization ids of the descriptions ({0} = objective), rows 60xx, by completion type: a
        /// mission and an achievement of the same name share theirs.
        /// </summary>
        private static readonly Dictionary<FCCompletions.CompletionType, int> ProgressionTextIds = new Dictionary<FCCompletions.CompletionType, int>
        {
            { FCCompletions.CompletionType.PlayRun, 6001 }, { FCCompletions.CompletionType.GetCoin, 6002 },
            { FCCompletions.CompletionType.GrabBar, 6003 }, { FCCompletions.CompletionType.Fall, 6004 },
            { FCCompletions.CompletionType.HitBox, 6005 }, { FCCompletions.CompletionType.PerformPerfect, 6006 },
            { FCCompletions.CompletionType.ReachLevel, 6007 }, { FCCompletions.CompletionType.DoMissions, 6008 },
            { FCCompletions.CompletionType.UnlockCharacter, 6009 },
        };

        /// <summary>
        /// The progression manager and its data, the coin flights' runner, and the debug menu with the
        /// button that opens it.
        /// </summary>
        static partial void BootProgression()
        {
            ProgressionData data = ScriptableObject.CreateInstance<ProgressionData>();
            data.name = "ProgressionData";
            data.HasMissions = data.HasAchievement = data.HasLevels = true;
            // Three missions a day; the first day's are the plainest, and a run's own count cannot be skipped.
            data.Missions = new MissionData[]
            {
                Mission(FCCompletions.CompletionType.PlayRun, true, false, 3, 5, 10),
                Mission(FCCompletions.CompletionType.GrabBar, true, true, 20, 50, 100),
                Mission(FCCompletions.CompletionType.GetCoin, true, true, 5, 15, 30),
                Mission(FCCompletions.CompletionType.Fall, false, true, 3, 5, 10),
                Mission(FCCompletions.CompletionType.HitBox, false, true, 5, 10, 20),
                Mission(FCCompletions.CompletionType.PerformPerfect, false, true, 3, 5, 10),
                Mission(FCCompletions.CompletionType.ReachLevel, false, true, 3, 5, 10),
                Mission(FCCompletions.CompletionType.DoMissions, false, false, 3, 6, 9),
                Mission(FCCompletions.CompletionType.UnlockCharacter, false, true, 2, 4, 6),
            };
            data.Achievements = new[]
            {
                Achievement(FCCompletions.CompletionType.PlayRun, 10, 50, 200),
                Achievement(FCCompletions.CompletionType.GrabBar, 100, 500, 2000),
                Achievement(FCCompletions.CompletionType.GetCoin, 50, 250, 1000),
                Achievement(FCCompletions.CompletionType.Fall, 10, 50, 200),
                Achievement(FCCompletions.CompletionType.HitBox, 10, 50, 200),
                Achievement(FCCompletions.CompletionType.PerformPerfect, 10, 50, 200),
                Achievement(FCCompletions.CompletionType.ReachLevel, 5, 10, 25),
                Achievement(FCCompletions.CompletionType.DoMissions, 5, 25, 100),
                Achievement(FCCompletions.CompletionType.UnlockCharacter, 3, 6, 10),
            };
            // XP to pass each level: level 2 at 100 XP, level 3 at 300, level 5 at 1000.
            data.PlayerLevels = new[] { 100, 200, 300, 400, 500, 600, 800, 1000, 1200, 1500 }.Select(xp => new PlayerLevel { XP = xp }).ToArray();
            data.CurrencyRewardPerLevel = 100;
            // Once the day's three missions are claimed: a bonus that grows over three days, then starts again.
            data.GlobalReward = new GlobalMissionReward
            {
                RewardType = GlobalMissionRewardType.Loop,
                Rewards = new[] { new ProgressionReward(200, 50), new ProgressionReward(300, 75), new ProgressionReward(500, 100) },
                Multiplier = 1f,
            };

            ProgressionManager progression = Add<ProgressionManager>("ProgressionManager", null);
            progression.Data = data;
            // Two of the shop's skins are won by levels rather than bought.
            SkinData[] shopSkins = Get<SkinData[]>(UnityEngine.Object.FindObjectOfType<SkinManager>(true), "_usedSkins");
            progression.skinsToUnlock = new[]
            {
                new ProgressionManager.XpSkin { skin = shopSkins.First(s => s.id == "HelmetCrown"), levelToUnlock = 3 },
                new ProgressionManager.XpSkin { skin = shopSkins.First(s => s.id == "RiderNinja"), levelToUnlock = 5 },
            };

            Add<UIAnimationsManager>("UIAnimationsManager", null);
            DebugMenuPanel();
        }

        private static MissionData Mission(FCCompletions.CompletionType type, bool firstDay, bool skippable, params int[] objectives)
        {
            return new MissionData
            {
                Name = type.ToString(), Description = ProgressionTextIds[type].ToString(), FirstDayMission = firstDay, Skippable = skippable,
                // Each level pays more coins and XP than the one before.
                Levels = objectives.Select((objective, i) => new AchievementLevel { Objective = objective, Reward = 50 * (i + 1), XPReward = 10 * (i + 1) }).ToArray(),
            };
        }

        private static AchievementData Achievement(FCCompletions.CompletionType type, params int[] objectives)
        {
            return new AchievementData
            {
                Name = type.ToString(), Description = ProgressionTextIds[type].ToString(),
                Levels = objectives.Select((objective, i) => new AchievementLevel { Objective = objective, Reward = 100 * (i + 1), XPReward = 25 * (i + 1) }).ToArray(),
            };
        }

        /// <summary>
        /// The development build's debug menu, on a canvas of its own: hidden until its button opens
        /// it, one button per entry of the menu, each wired to its entry as the inspector would.
        /// </summary>
        private static void DebugMenuPanel()
        {
            Transform canvas = Make("DebugCanvas", null, typeof(Canvas), typeof(GraphicRaycaster)).transform;
            DebugMenu menu = Add<DebugMenu>("DebugMenu", canvas);
            Transform m = menu.transform;
            Button("DebugMenuButton", canvas).onClick.AddListener(menu.Toggle);
            Button("DebugIntegrationButton", m).onClick.AddListener(menu.IronSourceMediationTest);
            Button("DebugDeleteSaveButton", m).onClick.AddListener(menu.DeleteSave);
            Button("DebugUnlockSkinsButton", m).onClick.AddListener(menu.UnlockAllSkins);
            Button("DebugCoinsButton", m).onClick.AddListener(menu.UnlimitedCurrency);
            Button("DebugXp10Button", m).onClick.AddListener(menu.Add10Xp);
            Button("DebugXp100Button", m).onClick.AddListener(menu.Add100Xp);
            Button("DebugXp1000Button", m).onClick.AddListener(menu.Add1000Xp);
            Button("DebugMissionDayButton", m).onClick.AddListener(menu.SetDayOffsetMission);
            Button("DebugAchievementsButton", m).onClick.AddListener(menu.IncrementAllAchievements);
            Button("DebugSubscriptionButton", m).onClick.AddListener(menu.SetLastConnectionSubscriptionToYesterday);
            // A property takes the button's constant argument: a notification ten seconds after leaving.
            Button("DebugNotificationDelayButton", m).onClick.AddListener(() => menu.debugNotificationDelay = 10);
            Button("DebugCancelNotificationsButton", m).onClick.AddListener(menu.CancelAll);
            Button("DebugCloseButton", m).onClick.AddListener(menu.Unactivate);
        }

        /// <summary>
        /// The progression's UI: the coin flights beside the balance, the mission and achievement
        /// notices, the missions badge on the footer, and the achievements page after the start pages.
        /// </summary>
        static partial void ViewsProgression(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views)
        {
            // The coins of claims fly to the balance's icon; CurrencyView keeps showing the balance.
            Transform coinIcon = Make("CoinIcon", viewport.Find("CurrencyView"), typeof(Image)).transform;
            // The coins burst from the flying coin's parent, which each flight moves to where it starts.
            FCCurrencyView flights = Add<FCCurrencyView>("CoinFlights", viewport);
            CoinExplodeAndGoToTotal coins = Add<CoinExplodeAndGoToTotal>("FlyingCoin", Make("CoinLaunchPoint", flights.transform).transform);
            coins.gameObject.AddComponent<Image>();
            coins.coinExplosionSnd = Clips("coin_explosion")[0];
            flights.Set("_coinAnimation", coins).Set("_coinIconTransform", coinIcon);
            views.Add(new ViewManager.ViewConfig { View = flights, ActiveOnStart = true });

            Transform notices = viewport.Find("NoticeView");
            AddNotice<MissionNotice>("MissionNotice", notices);
            AddNotice<AchievementNotice>("AchievementNotice", notices);

            Transform missionsTab = viewport.Find("Footer/FooterMissions");
            GameObject badge = Make("MissionBadgeIcon", missionsTab);
            Label("MissionBadgeText", badge.transform, "!");
            missionsTab.gameObject.AddComponent<MissionBadge>().Set("_icon", badge);

            // The achievements page: its claim button takes every level reached at once.
            TSAchievementsPage achievements = Add<TSAchievementsPage>("AchievementsPage", viewport.Find("StartPages/StartContent/StartPageContainer"));
            Button claim = Button("AchievementsClaimButton", achievements.transform);
            Label("AchievementsClaimText", claim.transform, "Claim");
            achievements.Set("_claimButton", claim);
            Transform footer = viewport.Find("Footer");
            Button("FooterAchievements", footer, typeof(FooterButtonScript), typeof(Animator)).GetComponent<FooterButtonScript>().index = achievements.transform.GetSiblingIndex();
        }

        private static void AddNotice<T>(string name, Transform noticeView) where T : Notice
        {
            T notice = Add<T>(name, noticeView);
            notice.Set("_text", Label(name + "Text", notice.transform)).Set("_duration", 2f).Set("_animator", notice.gameObject.AddComponent<Animator>());
        }

        /// <summary>The start pages' missions page: today's missions, their skip buttons and the bonus.</summary>
        private static void MissionsStartPage(Transform pages)
        {
            FCMissionsPage page = Add<FCMissionsPage>(FCStartPageManager.PAGE_MISSIONS, pages);
            page.Set("_missionsScreen", MissionsList("", page.transform, MissionItemPrefab<MissionItem>("Mission")));
        }

        /// <summary>
        /// The screen of mode 6 (MissionsProgress) that follows a run in which a mission moved: the
        /// missions filling up to their progress, and the claim button, which claims or goes on.
        /// </summary>
        public static GameObject MissionsProgressScreen(Transform parent)
        {
            GameObject screen = Make("MissionsProgress", parent, typeof(ModeViewGOSetActive));
            screen.GetComponent<ModeViewGOSetActive>().Set("_mode", (int)UIManager.Screen.MissionsProgress);
            MissionsList("Progress", screen.transform, MissionItemPrefab<FinishScreenMissionItem>("FinishMission"));
            return screen;
        }

        /// <summary>
        /// A list of today's missions with its claim button (Claim while something can be claimed,
        /// Continue otherwise), the new-missions button and the bonus of the day.
        /// </summary>
        private static MissionsScreen MissionsList(string prefix, Transform parent, MissionItem itemPrefab)
        {
            MissionsScreen screen = Add<MissionsScreen>(prefix + "MissionsList", parent);
            Transform s = screen.transform;
            Button claim = Button(prefix + "MissionsClaimButton", s, typeof(Switch));
            Switch label = claim.GetComponent<Switch>();
            label.on = Label(prefix + "MissionsClaimText", claim.transform, "Claim").gameObject;
            label.off = Label(prefix + "MissionsContinueText", claim.transform, "Continue").gameObject;
            Button newMissions = Button(prefix + "NewMissionsButton", s);
            Label(prefix + "NewMissionsText", newMissions.transform, "New missions");

            MissionBonus bonus = Add<MissionBonus>(prefix + "MissionBonus", s);
            Transform b = bonus.transform;
            GameObject claimed = Make(prefix + "BonusClaimed", b);
            Label(prefix + "BonusClaimedText", claimed.transform, "Claimed");
            bonus.Set("_fillBar", FillBar(prefix + "Bonus", b)).Set("_progressText", Label(prefix + "BonusProgress", b))
                .Set("_rewardText", Label(prefix + "BonusReward", b)).Set("_claimedObject", claimed);

            return screen.Set("_claimButton", claim).Set("_newMissionsButton", newMissions).Set("_bonusMission", bonus)
                .Set("_missionsLayout", Make(prefix + "MissionsLayout", s).transform)
                .Set("_missionItemPrefab", itemPrefab);
        }

        /// <summary>
        /// A mission row: objective, bar and progress, reward, the check once complete (alone under a
        /// holder, which the finish screen's rows show and hide), skip button, claimed mark, time left.
        /// </summary>
        private static T MissionItemPrefab<T>(string prefix) where T : MissionItem
        {
            T item = Add<T>(prefix + "Item", null);
            Transform r = item.transform;
            GameObject open = Make(prefix + "Open", r);
            Transform o = open.transform;
            GameObject done = Make(prefix + "Done", o);
            GameObject claimed = Make(prefix + "Claimed", r);
            Label(prefix + "ClaimedText", claimed.transform, "Claimed");
            Button skip = Button(prefix + "SkipButton", o);
            Label(prefix + "SkipText", skip.transform, "Skip");
            item.Set("_notClaimedObject", open).Set("_claimedObject", claimed).Set("_checkIcon", Make(prefix + "Check", done.transform, typeof(Image)))
                .Set("_skipGameObject", skip.gameObject).Set("_objective", Label(prefix + "Objective", o))
                .Set("_rewardBackground", Add<Image>(prefix + "RewardBackground", o)).Set("_rewardText", Label(prefix + "Reward", o))
                .Set("_completedColor", Color.green).Set("_uncompletedColor", Color.grey)
                .Set("_fillBar", FillBar(prefix, o)).Set("_progressText", Label(prefix + "Progress", o))
                .Set("_remainingTimeText", Label(prefix + "TimeLeft", r));
            Host.Prefab(item.gameObject);
            return item;
        }

        private static MissionFillBar FillBar(string prefix, Transform parent)
        {
            MissionFillBar bar = Add<MissionFillBar>(prefix + "Bar", parent);
            Image fill = Add<Image>(prefix + "Fill", bar.transform);
            fill.fillAmount = 0f;
            return bar.Set("_fill", fill);
        }
    }
}

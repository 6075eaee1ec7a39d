/*
 * Tracks three kinds of player progression: a rotating set of daily missions, multi-level
 * achievements, and player XP levels. Mission and achievement state lives in one private GameData
 * value, loaded from and saved to PlayerPrefs as JSON; total XP is kept under its own PlayerPrefs
 * key. Daily missions are drawn deterministically for a day ID from per-slot seeds, so drawing the
 * same day again with the same state gives the same set. A day change levels up claimed missions,
 * carries unclaimed ones forward and draws the new set. Claims and level-ups pass through
 * ApplyProgressionReward, and listeners learn of changes through static events. Init, run from
 * OnAwake, builds the name lookups and per-slot arrays that the mission and achievement methods
 * index, so it must have succeeded before they are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public sealed class ProgressionManager : SingletonMB<ProgressionManager>
    {
        #region Instance Public
        /// <summary>
        /// Authored configuration: mission and achievement definitions, the global reward and the
        /// player levels. Init stops, leaving the manager uninitialized, if this is unassigned or
        /// holds fewer missions than MissionsPerDay.
        /// </summary>
        public ProgressionData Data;
        #endregion


        #region Instance Private
        /// <summary>
        /// The whole saved state except XP. GameData is a struct, so changes are made through this
        /// field itself; the dictionaries and arrays inside it are reference types and are shared
        /// by any copy of the struct, such as the one SaveJSON receives.
        /// </summary>
        private GameData _inGameData;
        #region Daily Missions
        [Header("Daily Missions")]
        public int MissionsPerDay = 3;

        /// <summary>
        /// Per slot, true when that slot's mission from the day just ended was left unclaimed and
        /// carried into the new day. ResetMissionsProgression sets it and the next GetDailyMissions
        /// draw reads it. It lives in memory only, not in GameData.
        /// </summary>
        private bool[] _isOldMissionSet;
        /// <summary>
        /// Data.Missions indexes of the set of the day just left, filled by CheckMissionDay; -1
        /// until the first day change of a session, which matches no index. Free slots avoid these
        /// indexes while enough enabled missions remain.
        /// </summary>
        private int[] _previousMissionIndex;

        /// <summary>
        /// Name-to-definition lookup for missions, built in Init; with a repeated name the later
        /// entry replaces the earlier one. Most string overloads return false, null or nothing for
        /// an unknown name; SetMissionProgression(string, int) indexes directly and throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, AchievementData> _missionDictionary;
        #endregion

        #region Seasons
        /// <summary>
        /// Set to 1 when Init or SaveJSON creates a new save. While it is 1, GetDailyMissions
        /// serves the first-day missions for the saved MissionDay; CheckDayKeys sets it to 0 at the
        /// first day change.
        /// </summary>
        public const string isFirstDayKey = "isFirstDayKey";
        /// <summary>
        /// PlayerPrefs flag set by CheckDayKeys on the first day change. The first-day missions count
        /// as "previous" at that change itself, as any day's do (CheckMissionDay).
        /// </summary>
        public const string isSecondDayKey = "isSecondDayKey";
        #endregion

        /// <summary>
        /// Name-to-definition lookup for achievements. GetAchievement(string) indexes it directly
        /// and throws for an unknown name, while the other string overloads ignore such names.
        /// </summary>
        private Dictionary<string, AchievementData> _achievementDictionary;
        #endregion

        #region Enum & Struct & Event
        /// <summary>
        /// Serialized by JsonUtility in SaveJSON and restored in ImportJSON. Missions and
        /// achievements are keyed by Name, so after a rename CheckJSON adds a fresh entry under the
        /// new name and the old entry stays in the save.
        /// </summary>
        [System.Serializable]
        private struct GameData
        {
            #region Daily Missions
            /// <summary>
            /// Day ID that the saved mission progress belongs to; CheckMissionDay compares it with
            /// GetDailyMissionID to detect a day change.
            /// </summary>
            public int MissionDay;
            /// <summary>
            /// Per-slot seed shift. A slot's draw seed is abs(day + 5000 * slot - offset). Draws
            /// decrement it to skip rejected candidates, and a carried slot gets +1 so its seed
            /// stays the same on the next day. Example: day 10, slot 1, offset -3 gives 5013; after
            /// +1, day 11 gives 11 + 5000 + 2 = 5013 again.
            /// </summary>
            public int[] MissionGenerationOffset;
            /// <summary>
            /// Whole days added to the clock before the day ID is computed; raised by
            /// IncrementMissionDayOffset and saved with the rest of GameData.
            /// </summary>
            public int MissionDayOffset;
            /// <summary>
            /// Cached set for the current day. IsDailyMission, the claim methods and the mission
            /// queries read this array instead of drawing again.
            /// </summary>
            public AchievementData[] DailyMissions;
            /// <summary>
            /// Holds state for every mission in Data, not only today's, so a mission's Level
            /// survives days on which it is not drawn.
            /// </summary>
            public MissionDictionary MissionsDictionary;
            /// <summary>
            /// Set by ClaimMissionGlobalReward and cleared at each day change by
            /// ResetMissionsProgression.
            /// </summary>
            public bool GlobalMissionClaimed;
            /// <summary>
            /// Count of global rewards claimed across all days; the Loop reward type cycles through
            /// Rewards by it.
            /// </summary>
            public int GlobalClaimCount;
            #endregion

            /// <summary>
            /// Per-achievement progress and per-level claimed and skipped flags, keyed by
            /// achievement name.
            /// </summary>
            public AchievementDictionary AchievementsDictionary;

            /// <summary>
            /// Builds a fresh save: seeds and day offset at zero, an empty mission array of
            /// nbrDailyMissions slots, and a default entry per mission and per achievement.
            /// MissionDay starts at 0; the callers then set it to the current day ID.
            /// </summary>
            public GameData(AchievementData[] missions, int nbrDailyMissions, AchievementData[] achievements)
            {
                #region Daily Missions
                MissionDay = 0;
                MissionGenerationOffset = new int[nbrDailyMissions];
                MissionDayOffset = 0;
                DailyMissions = new AchievementData[nbrDailyMissions];
                MissionsDictionary = new MissionDictionary();
                for (int i = 0; i < missions.Length; i++)
                {
                    MissionsDictionary.Add(missions[i].Name, new Mission());
                }
                GlobalMissionClaimed = false;
                GlobalClaimCount = 0;
                #endregion

                AchievementsDictionary = new AchievementDictionary();
                for (int i = 0; i < achievements.Length; i++)
                {
                    AchievementsDictionary.Add(achievements[i].Name, new Achievement(achievements[i].Levels.Length));
                }
            }

            #region Nested
            #region Daily Missions
            [System.Serializable] public class MissionDictionary : SerializableDictionary<string, Mission> { }
            #endregion

            [System.Serializable] public class AchievementDictionary : SerializableDictionary<string, Achievement> { }

            /// <summary>
            /// Level indexes the mission's Levels array. It advances at the end of each day on
            /// which the mission was claimed, wrapping to 0 after the last level. Progression
            /// counts toward that level's Objective.
            /// </summary>
            [System.Serializable]
            public class Mission
            {
                public bool Claimed;
                public int Level;
                public int Progression;
                public Mission()
                {
                    Claimed = false;
                    Level = 0;
                    Progression = 0;
                }
            }
            /// <summary>
            /// A single Progression value serves all levels: a level is reached when Progression
            /// meets its Objective. Claimed and Skipped hold one flag per level, sized from the
            /// achievement's level count.
            /// </summary>
            [System.Serializable]
            public class Achievement
            {
                public int Progression;
                public Claimed Claimed;
                public Skipped Skipped;
                public Achievement(int nbrLevels)
                {
                    Progression = 0;
                    Claimed = new Claimed(nbrLevels);
                    Skipped = new Skipped(nbrLevels);
                }
            }
            [System.Serializable]
            public class Skipped
            {
                public bool[] Levels;
                public Skipped(int nbrLevels)
                {
                    Levels = new bool[nbrLevels];
                }
            }
            [System.Serializable]
            public class Claimed
            {
                public bool[] Levels;
                public Claimed(int nbrLevels)
                {
                    Levels = new bool[nbrLevels];
                }
            }
            #endregion
        }

        #region Daily Missions
        /// <summary>
        /// Passed to StatsManager.AddCurrency with the currency granted at each level-up.
        /// </summary>
        [SerializeField]
        bool _affectsDisplayedCurrency = true;
        /// <summary>
        /// When true, Init registers ScheduleNotification with NotificationManager.
        /// </summary>
        [SerializeField]
        bool _notify = true;

        /// <summary>
        /// Reference point for day IDs. Because it sits at 15:00 local time, the ID changes at
        /// 15:00 each day: an instant 23 hours after the origin gives ID 0, and one 24 hours after
        /// gives ID 1.
        /// </summary>
        private DateTime _originDateTime = new DateTime(2000, 1, 1, 15, 00, 00, DateTimeKind.Local);

        /// <summary>
        /// The events are static, so subscribers attach to the type rather than to an instance.
        /// onMissionIncremented fires from both IncrementMission and SetMissionProgression.
        /// </summary>
        public static event Action<AchievementData> onMissionIncremented;
        public static event Action<AchievementData> onMissionClaimed;
        public static event Action<GlobalMissionReward> onGlobalMissionClaimed;
        public static event Action<AchievementData> onMissionSkipped;
        /// <summary>
        /// Fires after GameEnded has clamped and reset mission progress.
        /// </summary>
        public static event Action onGameEnded;
        /// <summary>
        /// Fires at the end of CheckMissionDay, after the new day's set has been drawn and cached.
        /// </summary>
        public static event Action onDayChanged;
        #endregion

        #region Achievements
        /// <summary>
        /// Fires once for each unclaimed level whose Objective the progression crosses, passing
        /// that Objective as the int.
        /// </summary>
        public static event Action<AchievementData, int> onAchievementLevelPassed;
        /// <summary>
        /// Fires after every ClaimAllAchievements call, even one that claimed nothing.
        /// </summary>
        public static event Action onAchievementsClaimed;
        public static event Action onAchievementSkipped;
        #endregion

        #region Level
        /// <summary>
        /// onPlayerLevelUp receives the new level number; onXpIncremented receives the new XP
        /// total.
        /// </summary>
        public static event Action<int> onPlayerLevelUp;
        public static event Action<int> onXpIncremented;
        public static event Action<SkinData> onXPSkinUnlocked;
        #endregion

        #region Level
        /// <summary>
        /// Pairs a skin with the player level at which CheckUnlockableSkin unlocks it.
        /// </summary>
        [Serializable]
        public struct XpSkin
        {
            public SkinData skin;
            public int levelToUnlock;
        }
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// Set only at the end of a successful Init and cleared by ClearJSON. ApplyMissionScore and
        /// SaveJSON check it.
        /// </summary>
        public bool IsInitialized { get; protected set; } = false;
        #endregion

        #region Public API

        #region Debug
        const string debugOffsetKey = "DEBUG_OFFSET_KEY";
        /// <summary>
        /// GetNextUnlockableSkin reads this in array order; the other skin methods scan every
        /// entry.
        /// </summary>
        public XpSkin[] skinsToUnlock;
        public int DebugOffsetKey()
        {
            return PlayerPrefs.GetInt(debugOffsetKey, 0);
        }

        /// <summary>
        /// Calls to these two methods are removed at compile time unless DEVELOPMENT_BUILD or
        /// UNITY_EDITOR is defined. A missing key is set straight to 1, which equals 0 + 1.
        /// </summary>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void Debug_IncrementDebugOffset()
        {
            if (!PlayerPrefs.HasKey(debugOffsetKey))
            {
                PlayerPrefs.SetInt(debugOffsetKey, 1);
                return;
            }

            int value = PlayerPrefs.GetInt(debugOffsetKey);
            PlayerPrefs.SetInt(debugOffsetKey, value + 1);
        }

        /// <summary>
        /// Goes through ApplyProgressionReward rather than IncrementXP, so level-up events,
        /// currency and skin unlocks happen as they would for a real reward.
        /// </summary>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void Debug_IncrementXp(int amount)
        {
            var reward = new ProgressionReward();
            reward.XpReward = amount;

            ApplyProgressionReward(reward);
        }
        #endregion

        #region Startup
        protected override void OnAwake()
        {
            Init();
        }

        /// <summary>
        /// Loads or creates the save, repairs it, builds the lookups, then settles any pending day
        /// change before drawing today's set. An early return leaves IsInitialized false and the
        /// lookups and per-slot arrays null, so the mission API must not be used in that state.
        /// </summary>
        private void Init()
        {
            if (Data == null)
            {
                Debug.LogWarning("No Progression Data set on ProgressionManager. Unable to initialize Achievements and Missions.");
                return;
            }

            // With fewer missions than slots, the draw could never fill every slot with distinct
            // missions.
            if (Data.Missions.Length < MissionsPerDay)
            {
                Debug.LogWarning("Not enough missions in Progression Data. Need " + MissionsPerDay);
                return;
            }

            // New save: MissionDay is today's ID and the first-day flag is set, so the first draw
            // serves the first-day missions.
            if (!ImportJSON())
            {
                _inGameData = new GameData(Data.Missions, MissionsPerDay, Data.Achievements);
                _inGameData.MissionDay = GetDailyMissionID();
                PlayerPrefs.SetInt(isFirstDayKey, 1);
            }

            // Brings a loaded save in line with the current Data and MissionsPerDay before
            // anything indexes it.
            CheckJSON();

            // Per-slot session state, kept out of the save.
            _isOldMissionSet = new bool[MissionsPerDay];
            _previousMissionIndex = new int[MissionsPerDay];
            for (int i = 0; i < MissionsPerDay; i++)
            {
                _previousMissionIndex[i] = -1;
            }

            _missionDictionary = new Dictionary<string, AchievementData>(Data.Missions.Length);
            _achievementDictionary = new Dictionary<string, AchievementData>();

            for (int i = 0; i < Data.Missions.Length; i++)
            {
                _missionDictionary[Data.Missions[i].Name] = Data.Missions[i];
            }
            for (int i = 0; i < Data.Achievements.Length; i++)
            {
                _achievementDictionary[Data.Achievements[i].Name] = Data.Achievements[i];
            }

            // Closes a saved day that has ended while its seeds are still the ones it was drawn
            // with; today's draw moves them.
            CheckMissionDay();

            // Fills _inGameData.DailyMissions for today.
            GetDailyMissions();

            if (_notify)
            {
                // NotificationManager calls the scheduler, and each call reads the time left at
                // that moment.
                NotificationManager.instance.RegisterScheduler(ScheduleNotification);
            }

            IsInitialized = true;
        }

        /// <summary>
        /// The delay runs to the next daily boundary, when a new mission set becomes available.
        /// </summary>
        private NotificationJob ScheduleNotification()
        {
            TimeSpan delay = GetTimeBeforeNextDailyMission();
            NotificationJob job;
            job.delay = delay;
            job.title = LocalizationManager.instance.GetLocalizedString(LocalizationKey.NOTIFICATION_NEW_MISSION_TITLE);
            job.message = LocalizationManager.instance.GetLocalizedString(LocalizationKey.NOTIFICATION_NEW_MISSION_MESSAGE);
            return job;
        }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Clamps and resets mission progress before saving, so the JSON holds capped values.
        /// </summary>
        void OnApplicationQuit()
        {
            // apply scores
            ApplyMissionScore();
            ApplyAchievementScore();

            SaveJSON(_inGameData);
        }

        /// <summary>
        /// Saves on pause without the clamping that ApplyMissionScore does, so progress above an
        /// objective is saved as it stands.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SaveJSON(_inGameData);
            }
        }
        #endregion

        public void GameStarted()
        {
        }

        /// <summary>
        /// Clamps mission progress and resets unfinished ResetOnLaunch missions before telling
        /// listeners the game ended. GameStarted above has an empty body.
        /// </summary>
        public void GameEnded()
        {
            ApplyMissionScore();
            ApplyAchievementScore();
            onGameEnded?.Invoke();
        }

        #region Daily Missions

        #region Mission Actions
        /// <summary>
        /// Returns false only for an unknown name. A known mission that the other overload then
        /// ignores (disabled, not today's, claimed) still returns true.
        /// </summary>
        public bool IncrementMission(string missionName, int amount)
        {
            if (!_missionDictionary.ContainsKey(missionName))
            {
                return false;
            }

            IncrementMission(_missionDictionary[missionName], amount);
            return true;
        }

        public void IncrementMission(AchievementData mission, int amount)
        {
            // Checks the day first so progress never lands on a set that has already ended.
            CheckMissionDay();

            // Disabled missions can't have incremented progress.
            if (!mission.Enabled)
            {
                return;
            }

            if (IsDailyMission(mission))
            {
                int currentValue = _inGameData.MissionsDictionary[mission.Name].Progression;
                int missionLevel = _inGameData.MissionsDictionary[mission.Name].Level;
                // Only today's enabled missions move, and only while unclaimed and not exactly at
                // the objective. The sum is not capped: 8 + 5 against an objective of 10 stores 13
                // until ApplyMissionScore cuts it to 10. ClaimMission needs exactly the objective,
                // while ClaimAllMissions and HasClaimableMissions accept more.
                int missionTarget = mission.Levels[missionLevel].Objective;

                if (_inGameData.MissionsDictionary[mission.Name].Claimed || currentValue == missionTarget)
                {
                    return;
                }

                currentValue += amount;
                _inGameData.MissionsDictionary[mission.Name].Progression = currentValue;

                InvokeIncrementMissionEvent(mission);
            }
        }

        /// <summary>
        /// Resets mission progression to 0 when a new game is started if the objective is not reached for this mission.
        /// </summary>
        public void ResetMissionIfObjectiveNotReached(string missionName)
        {
            if (!_missionDictionary.ContainsKey(missionName))
            {
                return;
            }

            ResetMissionIfObjectiveNotReached(_missionDictionary[missionName]);
        }

        /// <summary>
        /// Resets mission progression to 0 when a new game is started if the objective is not reached for this mission.
        /// </summary>
        public void ResetMissionIfObjectiveNotReached(AchievementData mission)
        {
            // This overload does not check that the mission is today's or unclaimed; it compares
            // progress against the objective of the mission's current Level.
            int missionLevel = _inGameData.MissionsDictionary[mission.Name].Level;
            if (_inGameData.MissionsDictionary[mission.Name].Progression < mission.Levels[missionLevel].Objective)
            {
                _inGameData.MissionsDictionary[mission.Name].Progression = 0;
            }
        }

        /// <summary>
        /// Clamps each of today's missions to its current objective and zeroes ResetOnLaunch
        /// missions still short of it. Example with objective 10: without ResetOnLaunch, 13 becomes
        /// 10; with it, 7 becomes 0 and 10 stays. Does nothing until Init has succeeded.
        /// </summary>
        public void ApplyMissionScore()
        {
            if (!IsInitialized)
            {
                return;
            }

            // The day check comes first so the clamp applies to the set that is current now.
            CheckMissionDay();

            var missions = _inGameData.DailyMissions;
            for (int i = 0; i < missions.Length; i++)
            {
                int currentValue = _inGameData.MissionsDictionary[missions[i].Name].Progression;
                int missionLevel = _inGameData.MissionsDictionary[missions[i].Name].Level;
                // Don't save more progress than it asks for.
                currentValue = Mathf.Min(missions[i].Levels[missionLevel].Objective, currentValue);

                // Missions that instantly reset can be reset here.
                if (missions[i].ResetOnLaunch && (currentValue < missions[i].Levels[missionLevel].Objective))
                {
                    _inGameData.MissionsDictionary[missions[i].Name].Progression = 0;
                }
                else
                {
                    _inGameData.MissionsDictionary[missions[i].Name].Progression = currentValue;
                }
            }

        }

        /// <summary>
        /// Resets daily missions that have incomplete progress and whose Reset on launch property is enabled.
        /// </summary>
        public void ResetOnLaunchMissions()
        {
            // Same reset test as ApplyMissionScore, but progress above the objective is left
            // uncapped and there is no initialization or day check.
            var missions = _inGameData.DailyMissions;
            for (int i = 0; i < missions.Length; i++)
            {
                int currentValue = _inGameData.MissionsDictionary[missions[i].Name].Progression;
                int missionLevel = _inGameData.MissionsDictionary[missions[i].Name].Level;
                // don't save more progress than it asks for
                currentValue = Mathf.Min(missions[i].Levels[missionLevel].Objective, currentValue);

                // missions that instantly reset can be reset here
                if (missions[i].ResetOnLaunch && currentValue < missions[i].Levels[missionLevel].Objective)
                {
                    _inGameData.MissionsDictionary[missions[i].Name].Progression = 0;
                }
            }
        }

        /// <summary>
        /// Returns true if there is a daily mission claimable or, optionally, a claimable global reward.
        /// </summary>
        public bool HasClaimableMissions(bool includingGlobalMission = true)
        {
            var missions = _inGameData.DailyMissions;
            int missionClaimedCount = 0;
            for (int i = 0; i < missions.Length; i++)
            {
                if (_inGameData.MissionsDictionary[missions[i].Name].Claimed)
                {
                    missionClaimedCount++;
                }
                else
                {
                    int missionLevel = _inGameData.MissionsDictionary[missions[i].Name].Level;
                    int objectiveCheck = missions[i].Levels[missionLevel].Objective;
                    if (_inGameData.MissionsDictionary[missions[i].Name].Progression >= objectiveCheck)
                    {
                        return true;
                    }
                }
            }

            // The loop reaches this point only after checking every slot, so the claimed count is
            // complete; the global reward counts only when all slots are claimed.
            if (includingGlobalMission && !_inGameData.GlobalMissionClaimed && missionClaimedCount == MissionsPerDay)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if there is at least a daily mission with incomplete progress.
        /// </summary>
        public bool HasUnfinishedMissions()
        {
            var missions = _inGameData.DailyMissions;
            for (int i = 0; i < missions.Length; i++)
            {
                int missionLevel = _inGameData.MissionsDictionary[missions[i].Name].Level;
                int objectiveCheck = missions[i].Levels[missionLevel].Objective;
                if (_inGameData.MissionsDictionary[missions[i].Name].Progression < objectiveCheck)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts today's missions not yet claimed, whether or not their objective is reached.
        /// </summary>
        public int GetNotClaimedMissionsNumber()
        {
            var missions = _inGameData.DailyMissions;
            int notClaimedMissionCount = 0;
            for (int i = 0; i < missions.Length; i++)
            {
                if (!_inGameData.MissionsDictionary[missions[i].Name].Claimed)
                {
                    notClaimedMissionCount++;
                }
            }

            return notClaimedMissionCount;
        }

        /// <summary>
        /// Claims one of today's missions only when its progress equals the current level's
        /// objective exactly. That level's currency and XP go to ApplyProgressionReward, which
        /// applies only the XP part. Level itself advances later, at the day change.
        /// </summary>
        public bool ClaimMission(AchievementData mission)
        {
            if (IsDailyMission(mission))
            {
                if (_inGameData.MissionsDictionary[mission.Name].Claimed)
                {
                    return false;
                }

                int missionProgression = _inGameData.MissionsDictionary[mission.Name].Progression;
                int missionLevel = _inGameData.MissionsDictionary[mission.Name].Level;
                if (missionProgression == mission.Levels[missionLevel].Objective)
                {
                    _inGameData.MissionsDictionary[mission.Name].Claimed = true;

                    ProgressionReward reward = new ProgressionReward();
                    reward.CurrencyReward = mission.Levels[missionLevel].Reward;
                    reward.XpReward = mission.Levels[missionLevel].XPReward;
                    ApplyProgressionReward(reward);

                    InvokeClaimedMissionEvent(mission);

                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Pays the global reward once per day, after every slot is claimed. The reward is computed
        /// before GlobalClaimCount grows, so the Loop type indexes by the number of earlier claims:
        /// the first claim takes Rewards[0].
        /// </summary>
        public bool ClaimMissionGlobalReward()
        {
            bool bHasClaimedMissionGlobalReward = false;

            var missions = _inGameData.DailyMissions;

            int alreadyClaimedMissionCount = 0;
            for (int i = 0; i < missions.Length; i++)
            {
                if (_inGameData.MissionsDictionary[missions[i].Name].Claimed)
                {
                    alreadyClaimedMissionCount++;
                }
            }

            if (alreadyClaimedMissionCount >= MissionsPerDay && !_inGameData.GlobalMissionClaimed)
            {
                ProgressionReward reward = GetGlobalMissionReward();
                ApplyProgressionReward(reward);

                _inGameData.GlobalMissionClaimed = true;
                _inGameData.GlobalClaimCount++;
                bHasClaimedMissionGlobalReward = true;

                InvokeClaimedGlobalMissionEvent(new GlobalMissionReward { Rewards = new[] { reward } });
            }

            return bHasClaimedMissionGlobalReward;
        }

        /// <summary>
        /// Claims every unclaimed mission of today whose progress meets or exceeds the objective,
        /// with one reward and one event per mission. Returns false when nothing new was claimed.
        /// </summary>
        public bool ClaimAllMissions()
        {
            bool bClaimedAtLeasOneMission = false;

            var missions = _inGameData.DailyMissions;

            int alreadyDoneMissionCount = 0;
            for (int i = 0; i < missions.Length; i++)
            {
                if (_inGameData.MissionsDictionary[missions[i].Name].Claimed)
                {
                    alreadyDoneMissionCount++;
                    continue;
                }

                int missionProgression = _inGameData.MissionsDictionary[missions[i].Name].Progression;
                int missionLevel = _inGameData.MissionsDictionary[missions[i].Name].Level;
                if (missionProgression >= missions[i].Levels[missionLevel].Objective)
                {
                    bClaimedAtLeasOneMission = true;
                    alreadyDoneMissionCount++;

                    _inGameData.MissionsDictionary[missions[i].Name].Claimed = true;

                    ProgressionReward reward = new ProgressionReward();
                    reward.CurrencyReward = missions[i].Levels[missionLevel].Reward;
                    reward.XpReward = missions[i].Levels[missionLevel].XPReward;
                    ApplyProgressionReward(reward);

                    InvokeClaimedMissionEvent(missions[i]);
                }
            }

            return bClaimedAtLeasOneMission;
        }

        /// <summary>
        /// Marks a mission done by setting its progress to the current objective; it neither claims
        /// nor pays. It refuses claimed or non-skippable missions and does not check that the
        /// mission is today's. The callback runs after the event.
        /// </summary>
        public bool SkipMission(MissionData mission, Action callback = null)
        {
            if (_inGameData.MissionsDictionary[mission.Name].Claimed)
            {
                return false;
            }

            if (!mission.Skippable)
            {
                return false;
            }

            int missionLevel = _inGameData.MissionsDictionary[mission.Name].Level;
            _inGameData.MissionsDictionary[mission.Name].Progression = mission.Levels[missionLevel].Objective;

            InvokeSkippedMissionEvent(mission);

            callback?.Invoke();

            return true;
        }
        #endregion

        #region Daily Missions Mgt

        /// <summary>
        /// Returns the reward for the next global mission.
        /// </summary>
        public ProgressionReward GetGlobalMissionReward()
        {
            ProgressionReward globalReward = new ProgressionReward();

            GlobalMissionRewardType type = Data.GlobalReward.RewardType;
            switch (type)
            {
                // Sums the current-level rewards of today's missions and scales them, rounding up.
                // Example: currency 10 + 20 + 30 = 60 and XP 5 + 5 + 7 = 17 with Multiplier 1.5
                // give 90 and 26, since 25.5 rounds up.
                case GlobalMissionRewardType.Additive:

                    int xpReward = 0;
                    int currencyReward = 0;

                    var missions = _inGameData.DailyMissions;
                    for (int i = 0; i < missions.Length; i++)
                    {
                        int missionLevel = _inGameData.MissionsDictionary[missions[i].Name].Level;
                        xpReward += missions[i].Levels[missionLevel].XPReward;
                        currencyReward += missions[i].Levels[missionLevel].Reward;
                    }

                    currencyReward = Mathf.CeilToInt(currencyReward * Data.GlobalReward.Multiplier);
                    xpReward = Mathf.CeilToInt(xpReward * Data.GlobalReward.Multiplier);

                    globalReward.CurrencyReward = currencyReward;
                    globalReward.XpReward = xpReward;

                    break;
                case GlobalMissionRewardType.Fixed:

                    globalReward = Data.GlobalReward.Rewards[0];

                    break;
                // Example: with 3 rewards and GlobalClaimCount 4 the index is 1.
                case GlobalMissionRewardType.Loop:

                    int rewardIndex = _inGameData.GlobalClaimCount % Data.GlobalReward.Rewards.Length;
                    globalReward = Data.GlobalReward.Rewards[rewardIndex];

                    break;
                case GlobalMissionRewardType.Random:

                    // With int arguments Random.Range excludes the upper bound, so every index of
                    // Rewards can be chosen.
                    int randomRewardIndex = UnityEngine.Random.Range(0, Data.GlobalReward.Rewards.Length);
                    globalReward = Data.GlobalReward.Rewards[randomRewardIndex];

                    break;
                default:

                    globalReward.CurrencyReward = 0;
                    globalReward.XpReward = 0;

                    break;
            }

            return globalReward;
        }

        /// <summary>
        /// Returns the ID of the current set of missions. Daily missions of the same ID are exactly the same.
        /// </summary>
        public int GetDailyMissionID()
        {
            DateTime nowDate = DateTime.Now;
            nowDate = nowDate.AddDays(_inGameData.MissionDayOffset);
            // The difference is negative for any time after the origin. The cast truncates it
            // toward zero and Mathf.Abs drops the sign, giving whole days elapsed: 3.5 days after
            // the origin gives -3.5, then -3, then ID 3. MissionDayOffset shifts the clock first,
            // so an offset of 1 raises the ID by one.
            return Mathf.Abs((int)(_originDateTime - nowDate).TotalDays);
        }

        /// <summary>
        /// Returns the time to wait until the world reset.
        /// </summary>
        public TimeSpan GetTimeBeforeNextDailyMission()
        {
            // Both instants carry the same whole-day offset, so the result equals the real time to
            // the next 15:00 boundary: 23 hours after the origin (ID 0) it is origin plus one day
            // minus now, one hour.
            DateTime nowDateTime = DateTime.Now.AddDays(_inGameData.MissionDayOffset);
            int startDiff = GetDailyMissionID();

            // calculate the final date when the mission ends
            DateTime finalDate = _originDateTime.AddDays(startDiff + 1);

            return finalDate.Subtract(nowDateTime);
        }

        /// <summary>
        /// Returns true if the given mission is currently one of the current world daily missions.
        /// </summary>
        public bool IsDailyMission(string missionName)
        {
            if (!_missionDictionary.ContainsKey(missionName))
            {
                return false;
            }

            return IsDailyMission(_missionDictionary[missionName]);
        }

        /// <summary>
        /// Returns true if the given mission is currently one of the current world daily missions.
        /// </summary>
        public bool IsDailyMission(AchievementData mission)
        {
            // Matches against the cached array, so a mission outside today's set, or a slot not
            // yet filled, gives false.
            if (Array.IndexOf(_inGameData.DailyMissions, mission) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Increments the mission day offset. Used for Debug.
        /// </summary>
        public void IncrementMissionDayOffset()
        {
            // The next CheckMissionDay sees a new day ID and runs the full day change.
            _inGameData.MissionDayOffset++;
        }

        #region Invoke
        private void InvokeIncrementMissionEvent(AchievementData mission)
        {
            onMissionIncremented?.Invoke(mission);
        }

        private void InvokeClaimedMissionEvent(AchievementData mission)
        {
            onMissionClaimed?.Invoke(mission);
        }

        private void InvokeClaimedGlobalMissionEvent(GlobalMissionReward missionReward)
        {
            onGlobalMissionClaimed?.Invoke(missionReward);
        }

        private void InvokeSkippedMissionEvent(AchievementData mission)
        {
            onMissionSkipped?.Invoke(mission);
        }
        #endregion

        #region Daily Logic
        /// <summary>
        /// Takes the first MissionsPerDay missions flagged FirstDayMission, in Data order. With too
        /// few flagged, every slot is refilled from a seed that leaves out the day, so the result
        /// can repeat a mission or include a disabled one.
        /// </summary>
        private AchievementData[] GetFirstDayMissions()
        {
            AchievementData[] firstDayMissions = new AchievementData[MissionsPerDay];
            int missionIndex = 0;
            for (int i = 0; i < Data.Missions.Length; i++)
            {
                if (Data.Missions[i].FirstDayMission)
                {
                    firstDayMissions[missionIndex] = Data.Missions[i];
                    missionIndex++;
                }
                if (missionIndex >= MissionsPerDay)
                {
                    break;
                }
            }

            if (missionIndex < MissionsPerDay)
            {
                Debug.LogError("Not enough first day missions !");
                for (int i = 0; i < MissionsPerDay; i++)
                {
                    int index = FakeRandom(Mathf.Abs(5000 * i - _inGameData.MissionGenerationOffset[i])) % Data.Missions.Length;
                    firstDayMissions[i] = Data.Missions[index];
                }
            }
            return firstDayMissions;
        }

        /// <summary>
        /// Returns the missions of the wanted day in list.
        /// </summary>
        private AchievementData[] GetDailyMissions(int day)
        {
            // Draws a day's set from the slot seeds: carried slots first, then free slots one at a
            // time. Draws change MissionGenerationOffset, which is saved, and leave it at the
            // value that drew the accepted mission, so drawing the same day again with the same
            // state accepts the same missions on the first try.
            int[] dailyMissionIndexes = new int[MissionsPerDay];

            // First-day case: applies only to the saved MissionDay while the first-day flag is 1.
            // At the first day change CheckDayKeys clears the flag before today's draw.
            if (day == _inGameData.MissionDay &&
               PlayerPrefs.HasKey(isFirstDayKey) &&
               PlayerPrefs.GetInt(isFirstDayKey) == 1)
            {
                var firstDayMissions = GetFirstDayMissions();
                _inGameData.DailyMissions = firstDayMissions;
                // Each slot's seed is moved until it draws the slot's mission, as a drawn day's
                // seed does, so that an unclaimed one returns the next day from it.
                for (int i = 0; i < MissionsPerDay; i++)
                {
                    while (FakeRandom(Mathf.Abs(day + 5000 * i - _inGameData.MissionGenerationOffset[i])) % Data.Missions.Length != Array.IndexOf(Data.Missions, firstDayMissions[i]))
                    {
                        _inGameData.MissionGenerationOffset[i]--;
                    }
                }

                return firstDayMissions;
            }

            // Carried slots take their seed's index as it comes, without the checks below; their
            // index then blocks duplicates among the free slots.
            for (int i = 0; i < MissionsPerDay; i++)
            {
                dailyMissionIndexes[i] = -1;
                if (_isOldMissionSet[i])
                {
                    dailyMissionIndexes[i] = FakeRandom(Mathf.Abs(day + 5000 * i - _inGameData.MissionGenerationOffset[i])) % Data.Missions.Length;
                }
            }

            var antiLoop = 0;
            // Used to decide whether enough enabled missions remain for free slots to also avoid
            // yesterday's missions.
            int enabledMissionCount = Data.Missions.Length;
            foreach (var item in Data.Missions)
            {
                if (!item.Enabled)
                {
                    enabledMissionCount--;
                }
            }
            
            for (int i = 0; i < MissionsPerDay; i++)
            {

                //tirage aléatoire pour trouver le numéro de la mission du jour
                while (dailyMissionIndexes[i] < 0)
                {
                    /* --- Mathf.Abs to prevent it to be negative if we use Mathf.RoundToInt and a negative daynb --- */
                    int index = FakeRandom(Mathf.Abs(day + 5000 * i - _inGameData.MissionGenerationOffset[i])) % Data.Missions.Length;

                    // A candidate already taken by an earlier slot today, carried ones included,
                    // is always rejected.
                    bool bPreviousMissionsContainsRandom = Array.IndexOf(dailyMissionIndexes, index) >= 0;
                    bool bMissionsContainsRandomAsPrevious = Array.IndexOf(_previousMissionIndex, index) >= 0;
                    bool bIsValidRandomMission = Data.Missions[index].Enabled;

                    // Example with 5 enabled missions and 3 slots: slot 0 gives 2 and slot 1 gives
                    // 1, so they avoid yesterday's missions; slot 2 gives 0, so it may repeat one.
                    bool bHasEnoughMoreMissionAvailableToFixedDuplicates = (enabledMissionCount - MissionsPerDay - i) > 0;

                    if (bPreviousMissionsContainsRandom == false &&
                       // logic is not applied to last three missions in list
                       (bMissionsContainsRandomAsPrevious == false || !bHasEnoughMoreMissionAvailableToFixedDuplicates) &&
                       bIsValidRandomMission)
                    {
                        dailyMissionIndexes[i] = index;//si le numéro n'a pas déjà été utilisé
                    }
                    else
                    {
                        _inGameData.MissionGenerationOffset[i]--; //offset to find another mission
                    }

                    // The cap counts attempts across all slots together. Once it passes 1000, each
                    // remaining slot makes one attempt before its loop breaks.
                    antiLoop++;
                    if (antiLoop > 1000)
                    {
                        Debug.LogError("Infinite loop in progression manager : not enough missions defined");
                        break;
                    }
                }

            }

            AchievementData[] missions = new AchievementData[MissionsPerDay];
            for (int i = 0; i < MissionsPerDay; i++)
            {
                missions[i] = Data.Missions[dailyMissionIndexes[i]];
            }

            // Only a draw for today's ID replaces the cache, so drawing the ended day inside
            // CheckMissionDay leaves it alone.
            if (day == GetDailyMissionID())
            {
                _inGameData.DailyMissions = missions;
            }

            return missions;
        }

        /// <summary>
        /// Checks to see if the player entered a new day
        /// </summary>
        public void CheckMissionDay()
        {
            // Runs the day change once per new ID, however many days have passed. A carried seed
            // keeps its mission only when the new ID is exactly one more than MissionDay.
            int daynb = GetDailyMissionID();

            if (_inGameData.MissionDay != daynb)
            {
                // Recomputes the old day's set from the saved seeds, before the reset moves them,
                // rather than trusting the cached array.
                var PreviousDailyMissions = GetDailyMissions(_inGameData.MissionDay);
                // Must run while MissionDay still names the ended day, since it draws that day's
                // set to decide which slots level up or carry over.
                ResetMissionsProgression();

                for (int i = 0; i < MissionsPerDay; i++)
                {
                    _previousMissionIndex[i] = Array.IndexOf<AchievementData>(Data.Missions, PreviousDailyMissions[i]);
                }

                _inGameData.MissionDay = daynb;
                // Must run before GetDailyMissions: MissionDay now equals today, so a first-day
                // flag still at 1 would make today's draw return the first-day missions again.
                CheckDayKeys();
                GetDailyMissions();

                onDayChanged?.Invoke();
            }
        }

        /// <summary>
        /// Resets mission progress of daily missions when entering a new day.
        /// </summary>
        private void ResetMissionsProgression()
        {
            // For each slot of the ending day, a claimed mission restarts at 0 on its next level,
            // wrapping to level 0 after the last; with 3 levels, a mission claimed at level 2
            // returns to level 0. An unclaimed one keeps its progress and is carried to the next
            // day, unless Data.DoMissionsOverride drops that progress instead.
            var missions = GetDailyMissions(_inGameData.MissionDay);
            for (int i = 0; i < MissionsPerDay; i++)
            {
                _isOldMissionSet[i] = false;

                if (_inGameData.MissionsDictionary[missions[i].Name].Claimed)
                {
                    _inGameData.MissionsDictionary[missions[i].Name].Progression = 0;

                    int level = _inGameData.MissionsDictionary[missions[i].Name].Level;
                    if (level < missions[i].Levels.Length - 1)
                    {
                        _inGameData.MissionsDictionary[missions[i].Name].Level = level + 1;
                    }
                    else
                    {
                        _inGameData.MissionsDictionary[missions[i].Name].Level = 0;
                    }

                    _inGameData.MissionsDictionary[missions[i].Name].Claimed = false;
                }
                else
                {
                    if (!Data.DoMissionsOverride)
                    {
                        _isOldMissionSet[i] = true;
                        // The +1 cancels the +1 of the day in the seed, so the next day's draw
                        // gives this slot the same index.
                        _inGameData.MissionGenerationOffset[i]++;
                    }
                    else
                    {
                        // With the override the slot is drawn afresh the next day; the mission's
                        // Level stays as it was.
                        _inGameData.MissionsDictionary[missions[i].Name].Progression = 0;
                        _inGameData.MissionsDictionary[missions[i].Name].Claimed = false;
                    }
                }
            }
            _inGameData.GlobalMissionClaimed = false;
        }

        /// <summary>
        /// Moves the first-day flag over to the second-day flag at the first day change, and clears
        /// the second-day flag at every later change, so isSecondDayKey is 1 only during the second
        /// mission day.
        /// </summary>
        void CheckDayKeys()
        {
            bool isFirstDay = (PlayerPrefs.GetInt(isFirstDayKey, 0) == 1);
            if (isFirstDay)
            {
                PlayerPrefs.SetInt(isFirstDayKey, 0);
                PlayerPrefs.SetInt(isSecondDayKey, 1);
            }
            else
            {
                if (PlayerPrefs.HasKey(isSecondDayKey))
                {
                    PlayerPrefs.SetInt(isSecondDayKey, 0);
                }
            }
        }
        #endregion

        #region Getters
        /// <summary>
        /// These getters index MissionsDictionary, which holds every mission in Data after
        /// CheckJSON, so they also work for missions not drawn today.
        /// </summary>
        public bool GetMissionClaimed(AchievementData mission)
        {
            return _inGameData.MissionsDictionary[mission.Name].Claimed;
        }

        /// <summary>
        /// Currency of the mission's current level; the level changes only at a day change.
        /// </summary>
        public int GetMissionReward(AchievementData mission)
        {
            int missionLevel = _inGameData.MissionsDictionary[mission.Name].Level;

            return mission.Levels[missionLevel].Reward;
        }

        public int GetMissionLevel(AchievementData mission)
        {
            return _inGameData.MissionsDictionary[mission.Name].Level;
        }

        public int GetMissionProgression(AchievementData mission)
        {
            return _inGameData.MissionsDictionary[mission.Name].Progression;
        }

        /// <summary>
        /// Sets the mission progression to a desired value.
        /// </summary>
        public void SetMissionProgression(string mission, int progression)
        {
            SetMissionProgression(_missionDictionary[mission], progression);
        }

        /// <summary>
        /// Sets the mission progression to a desired value.
        /// </summary>
        public void SetMissionProgression(AchievementData mission, int progression)
        {
            // Unlike IncrementMission, there is no day check and the stored value is capped at the
            // objective. It can also lower progress: 7 set to 3 stores 3. Claimed missions and
            // those exactly at the objective are left alone.
            if (IsDailyMission(mission))
            {
                int currentValue = _inGameData.MissionsDictionary[mission.Name].Progression;
                int missionLevel = _inGameData.MissionsDictionary[mission.Name].Level;
                int missionTarget = mission.Levels[missionLevel].Objective;

                if (_inGameData.MissionsDictionary[mission.Name].Claimed || currentValue == missionTarget)
                {
                    return;
                }

                _inGameData.MissionsDictionary[mission.Name].Progression = Mathf.Min(progression, missionTarget);

                InvokeIncrementMissionEvent(mission);
            }
        }

        /// <summary>
        /// Returns the index of the daily mission among all the current daily missions array.
        /// </summary>
        public int GetDailyMissionIndex(AchievementData mission)
        {
            // Null only while _inGameData is still the default value, before a save has been
            // loaded or created.
            if (_inGameData.DailyMissions == null)
            {
                Debug.LogError("Daily missions not initialized");
                return -1;
            }

            return Array.IndexOf(_inGameData.DailyMissions, mission);
        }

        public bool GetMissionGlobalClaim()
        {
            return _inGameData.GlobalMissionClaimed;
        }

        /// <summary>
        /// Returns the list of the missions of the world today (always the same).
        /// </summary>
        public AchievementData[] GetDailyMissions()
        {
            // Draws again rather than reading the cache; the draw may move seeds and replaces the
            // cached array. GetCachedDailyMissions returns the cache without drawing.
            return GetDailyMissions(GetDailyMissionID());
        }

        public AchievementData[] GetCachedDailyMissions()
        {
            return _inGameData.DailyMissions;
        }

        public int GetMissionObjective(AchievementData mission)
        {
            int missionLevel = _inGameData.MissionsDictionary[mission.Name].Level;
            return mission.Levels[missionLevel].Objective;
        }

        /// <summary>
        /// Returns daily mission corresponding to the name
        /// </summary>
        public AchievementData GetMission(string missionName)
        {
            if (!_missionDictionary.ContainsKey(missionName))
            {
                Debug.Log("Daily Mission \"" + missionName + "\" does not exist");
                return null;
            }

            return _missionDictionary[missionName];
        }

        public void SetMissionEnable(string missionName, bool enable)
        {
            if (!_missionDictionary.ContainsKey(missionName))
            {
                return;
            }

            // Changes the definition object itself, so the flag holds for every holder of that
            // AchievementData. IncrementMission ignores disabled missions and free-slot draws skip
            // them.
            _missionDictionary[missionName].Enabled = enable;
        }
        #endregion

        #endregion

        #endregion

        #region Achievements

        #region Achievement Actions
        /// <summary>
        /// Achievement progress is written as it changes, so there is nothing to apply here.
        /// </summary>
        public void ApplyAchievementScore()
        {
            //keep achievements saved as they are already saved with no objective check
        }

        /// <summary>
        /// Sets an achievement progression to a desired value.
        /// </summary>
        public void SetAchievementProgression(string name, int progression)
        {
            if (_achievementDictionary.ContainsKey(name))
            {
                SetAchievementProgression(_achievementDictionary[name], progression);
            }
        }

        /// <summary>
        /// Sets an achievement progression to a desired value.
        /// </summary>
        private void SetAchievementProgression(AchievementData achievement, int progression)
        {
            // Progress never goes down: a lower value is ignored. Level-passed events use the same
            // crossing test as IncrementAchievement.
            var oldProgression = _inGameData.AchievementsDictionary[achievement.Name].Progression;

            if (oldProgression > progression)
            {
                return;
            }

            _inGameData.AchievementsDictionary[achievement.Name].Progression = progression;

            for (int l = 0; l < achievement.Levels.Length; l++)
            {
                if (!_inGameData.AchievementsDictionary[achievement.Name].Claimed.Levels[l])
                {
                    if ((oldProgression < achievement.Levels[l].Objective) && (_inGameData.AchievementsDictionary[achievement.Name].Progression >= achievement.Levels[l].Objective)) // if previous progression was lower than objective of level but the new one is superior or equal to it
                    {
                        onAchievementLevelPassed?.Invoke(achievement, achievement.Levels[l].Objective);
                    }
                }
            }
        }
        #endregion

        #region Achievements Mgt
        public AchievementData GetAchievement(string name)
        {
            return _achievementDictionary[name];
        }

        public AchievementData[] GetAchievements()
        {
            return Data.Achievements;
        }

        /// <summary>
        /// Increments the progress of an achievement.
        /// </summary>
        public void IncrementAchievement(string name, int amount = 1)
        {
            if (!_achievementDictionary.ContainsKey(name))
            {
                return;
            }

            IncrementAchievement(_achievementDictionary[name], amount);
        }

        /// <summary>
        /// Increments the progress of an achievement.
        /// </summary>
        public void IncrementAchievement(AchievementData achievement, int amount = 1)
        {
            // Adds without a cap, then fires onAchievementLevelPassed for each unclaimed level
            // this step crosses. Example with objectives 5, 10 and 20: progress 4 plus 7 reaches
            // 11 and fires for 5 and 10; a later step to 21 fires only for 20. A negative amount
            // lowers progress and fires nothing.
            var oldProgression = _inGameData.AchievementsDictionary[achievement.Name].Progression;

            _inGameData.AchievementsDictionary[achievement.Name].Progression += amount;

            for (int l = 0; l < achievement.Levels.Length; l++)
            {
                if (!_inGameData.AchievementsDictionary[achievement.Name].Claimed.Levels[l])
                {
                    if ((oldProgression < achievement.Levels[l].Objective) && (_inGameData.AchievementsDictionary[achievement.Name].Progression >= achievement.Levels[l].Objective)) // if previous progression was lower than objective of level but the new one is superior or equal to it
                    {
                        onAchievementLevelPassed?.Invoke(achievement, achievement.Levels[l].Objective);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if there is at least an achievement level either claimable or skipped.
        /// </summary>
        public bool HasClaimableAchievements()
        {
            // A skipped level counts as claimable even when its objective is not reached.
            for (int i = 0; i < Data.Achievements.Length; i++)
            {
                for (int l = 0; l < Data.Achievements[i].Levels.Length; l++)
                {
                    if (!_inGameData.AchievementsDictionary[Data.Achievements[i].Name].Claimed.Levels[l])
                    {
                        if (_inGameData.AchievementsDictionary[Data.Achievements[i].Name].Skipped.Levels[l])
                        {
                            return true;
                        }

                        if (_inGameData.AchievementsDictionary[Data.Achievements[i].Name].Progression >= Data.Achievements[i].Levels[l].Objective)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Claims every reached or skipped level of every achievement and returns the summed
        /// rewards. Only the XP is applied, per level through ApplyProgressionReward; the returned
        /// currency total is not applied by this class.
        /// </summary>
        public ProgressionReward ClaimAllAchievements()
        {
            ProgressionReward reward = new ProgressionReward();

            for (int i = 0; i < Data.Achievements.Length; i++)
            {
                ProgressionReward achievementReward = ClaimAchievement(Data.Achievements[i]);
                reward.CurrencyReward += achievementReward.CurrencyReward;
                reward.XpReward += achievementReward.XpReward;
            }

            onAchievementsClaimed?.Invoke();

            return reward;
        }

        public bool SkipAchievement(AchievementData achievement, int level, Action callback = null)
        {
            // A skipped level becomes claimable through ClaimAchievement whatever the progress;
            // nothing in this class clears Skipped.
            if (_inGameData.AchievementsDictionary[achievement.Name].Claimed.Levels[level])
            {
                return false;
            }

            _inGameData.AchievementsDictionary[achievement.Name].Skipped.Levels[level] = true;

            callback?.Invoke();

            onAchievementSkipped?.Invoke();

            return true;
        }

        /// <summary>
        /// Claims all the levels of the achievement.
        /// </summary>
        private ProgressionReward ClaimAchievement(AchievementData achievement)
        {
            // Each level is paid on its own, so one call can trigger several level-ups. A claimed
            // level is never paid again.
            ProgressionReward reward = new ProgressionReward();

            //Process all the achievement's levels.
            for (int l = 0; l < achievement.Levels.Length; l++)
            {
                if (!_inGameData.AchievementsDictionary[achievement.Name].Claimed.Levels[l])
                {
                    int currentValue = _inGameData.AchievementsDictionary[achievement.Name].Progression;
                    int levelObjective = achievement.Levels[l].Objective;

                    if (currentValue >= levelObjective || _inGameData.AchievementsDictionary[achievement.Name].Skipped.Levels[l])
                    {
                        reward.CurrencyReward += achievement.Levels[l].Reward;
                        reward.XpReward += achievement.Levels[l].XPReward;

                        ApplyProgressionReward(new ProgressionReward(achievement.Levels[l].Reward, achievement.Levels[l].XPReward));

                        _inGameData.AchievementsDictionary[achievement.Name].Claimed.Levels[l] = true;
                    }
                }
            }
            return reward;
        }

        public bool GetAchievementClaimed(AchievementData achievement, int level)
        {
            return _inGameData.AchievementsDictionary[achievement.Name].Claimed.Levels[level];
        }

        public bool GetAchievementSkipped(AchievementData achievement, int level)
        {
            return _inGameData.AchievementsDictionary[achievement.Name].Skipped.Levels[level];
        }

        public int GetAchievementReward(AchievementData achievement, int level)
        {
            return achievement.Levels[level].Reward;
        }

        public int GetAchievementXPReward(AchievementData achievement, int level)
        {
            return achievement.Levels[level].XPReward;
        }

        public string GetAchievementDescription(AchievementData achievement)
        {
            return achievement.Description;
        }

        public int GetAchievementProgression(AchievementData achievement)
        {
            return _inGameData.AchievementsDictionary[achievement.Name].Progression;
        }

        public int GetAchievementObjective(AchievementData achievement, int level)
        {
            return achievement.Levels[level].Objective;
        }
        #endregion

        #endregion

        #region Level
        /// <summary>
        /// Returns the XP gained within the current level of the player.
        /// </summary>
        public int GetLevelXP()
        {
            return GetLevelXP(GetXP());
        }

        /// <summary>
        /// Returns the XP gained within the level matching the XP.
        /// </summary>
        public int GetLevelXP(int xp)
        {
            if (!Data.HasLevels)
            {
                return 0;
            }

            // Example with PlayerLevels XP 100, 200 and 300: 250 XP passes the first 100 but falls
            // short of 300, leaving 150 within level 2.
            int required = 0;
            for (int i = 0; i < Data.PlayerLevels.Length; i++)
            {
                int xpToAdd = Data.PlayerLevels[i].XP;
                if (xp < required + xpToAdd)
                {
                    break;
                }
                required += xpToAdd;
            }

            return xp - required;
        }

        /// <summary>
        /// Returns the current level of the player. (Level 0 means no level)
        /// </summary>
        public int GetLevel()
        {
            return GetLevel(GetXP());
        }

        /// <summary>
        /// Returns the level matching the XP.
        /// </summary>
        public int GetLevel(int xp)
        {
            if (!Data.HasLevels)
            {
                return 0;
            }

            // Each PlayerLevels entry is the XP needed to pass that level. With 100, 200 and 300:
            // 99 XP is level 1, 100 is level 2, 300 is level 3, and any larger total stays level 3
            // because of the cap.
            int required = 0;
            int level = 1;
            for (int i = 0; i < Data.PlayerLevels.Length; i++)
            {
                required += Data.PlayerLevels[i].XP;
                if (xp < required)
                {
                    break;
                }
                level++;
            }

            if (level > Data.PlayerLevels.Length)
            {
                level = Data.PlayerLevels.Length;
            }

            return level;
        }

        public string GetLevelTitle()
        {
            if (!Data.HasLevels)
            {
                return "";
            }

            // GetLevel returns at least 1 when levels exist, so this index is at least 0.
            LocalizationKey key = Data.PlayerLevels[GetLevel() - 1].TitleKey;

            return LocalizationManager.instance.GetLocalizedString(key);
        }

        public string GetLevelTitle(int level)
        {
            if (!Data.HasLevels)
            {
                return "";
            }

            // Expects a level from 1 to the number of player levels.
            LocalizationKey key = Data.PlayerLevels[level - 1].TitleKey;

            return LocalizationManager.instance.GetLocalizedString(key);
        }

        /// <summary>
        /// Total XP at which a level starts: with 100, 200 and 300, level 1 needs 0 and level 3
        /// needs 300. A level past the last returns int.MaxValue, which ends the level-up loop in
        /// ApplyProgressionReward.
        /// </summary>
        public int GetXpToLevel(int level)
        {
            int required = 0;

            if (level > Data.PlayerLevels.Length)
            {
                return int.MaxValue;
            }

            for (int i = 0; i < Data.PlayerLevels.Length; i++)
            {
                if (i == level - 1)
                {
                    return required;
                }

                required += Data.PlayerLevels[i].XP;
            }

            return required;
        }

        /// <summary>
        /// Returns the first entry in array order whose level is above the current one; that is the
        /// lowest such level only if the array is sorted by level.
        /// </summary>
        public SkinData GetNextUnlockableSkin()
        {
            int currentLevel = GetLevel();
            foreach (var xpSkin in skinsToUnlock)
            {
                if (xpSkin.levelToUnlock > currentLevel)
                {
                    return xpSkin.skin;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the lowest level among skins not yet unlocked in the save, with 999 meaning none
        /// found. The result is zero or negative when that level is already reached but the skin is
        /// still locked.
        /// </summary>
        public int GetLevelsBeforeNextUnlockableSkin()
        {
            int next = 999;
            foreach (var xpSkin in skinsToUnlock)
            {
                if (xpSkin.levelToUnlock < next && !SkinManager.IsSkinUnlockedInSave(xpSkin.skin))
                {
                    next = xpSkin.levelToUnlock;
                }
            }
            if (next >= 999)
            {
                return -1;
            }
            else
            {
                int currentLevel = GetLevel();
                return next - currentLevel;
            }
        }

        /// <summary>
        /// Increments the XP. When this is over a level, level up!
        /// </summary>
        public void AddXp(int xpAmount)
        {
            ProgressionReward reward = new ProgressionReward();
            reward.XpReward = xpAmount;

            ApplyProgressionReward(reward);
        }

        /// <summary>
        /// Reads XP and level before adding the XP, then announces one level for each threshold
        /// that the old XP plus the reward reaches. XP is stored before the announcements so
        /// CheckUnlockableSkin sees the new level. Example with 100, 200 and 300: 90 XP plus 250
        /// reaches 100 and 300, announcing levels 2 and 3. Only XpReward is read here.
        /// </summary>
        private void ApplyProgressionReward(ProgressionReward reward)
        {
            int currentXP = GetXP();
            int currentLevel = GetLevel();

            int nextLevelXP = GetXpToLevel(currentLevel + 1);

            IncrementXP(reward.XpReward);

            while (currentXP + reward.XpReward >= nextLevelXP)
            {
                NotifyLevelUp(currentLevel + 1);
                currentLevel++;

                // Past the last level there is no further threshold to test.
                if (currentLevel + 1 > Data.PlayerLevels.Length)
                {
                    break;
                }

                nextLevelXP = GetXpToLevel(currentLevel + 1);

            }
        }

        /// <summary>
        /// Each announced level grants Data.CurrencyRewardPerLevel through StatsManager before
        /// listeners hear of it.
        /// </summary>
        private void NotifyLevelUp(int level)
        {
            CheckUnlockableSkin();
            StatsManager.instance.AddCurrency(Data.CurrencyRewardPerLevel, _affectsDisplayedCurrency);

            onPlayerLevelUp?.Invoke(level);
        }

        /// <summary>
        /// Unlocks every skin at or below the current level that the save does not already hold, so
        /// a reward that jumps several levels unlocks every skin passed on the way.
        /// </summary>
        private bool CheckUnlockableSkin()
        {
            int currentLevel = GetLevel();
            bool hasUnlockedSkin = false;

            foreach (var xpSkin in skinsToUnlock)
            {
                if (xpSkin.levelToUnlock <= currentLevel)
                {
                    if (!SkinManager.IsSkinUnlockedInSave(xpSkin.skin))
                    {
                        SkinManager.instance.UnlockSkin(xpSkin.skin, true);
                        onXPSkinUnlocked?.Invoke(xpSkin.skin);

                        hasUnlockedSkin = true;
                    }
                }
            }

            return hasUnlockedSkin;
        }
        #endregion

        #region PlayerPrefs Mgt

        #region JSON
        const string JSONDataKey = "JSON_Data";

        private bool ImportJSON()
        {
            // Returns false when no save exists and leaves _inGameData as it was. Fields absent
            // from the JSON keep their default values, and CheckJSON then repairs them.
            if (!PlayerPrefs.HasKey(JSONDataKey))
            {
                return false;
            }

            string jsonData = PlayerPrefs.GetString(JSONDataKey);
            _inGameData = JsonUtility.FromJson<GameData>(jsonData);

            //deserialize mission dictionary manually
            _inGameData.MissionsDictionary.OnAfterDeserialize();

            return true;
        }

        private void SaveJSON(GameData gameData)
        {
            // When not initialized (after ClearJSON, or when Init has not succeeded), a save is
            // first loaded or created as Init does, and that save is written instead of the
            // argument.
            if (!IsInitialized)
            {
                if (!ImportJSON())
                {
                    _inGameData = new GameData(Data.Missions, MissionsPerDay, Data.Achievements);
                    _inGameData.MissionDay = GetDailyMissionID();
                    PlayerPrefs.SetInt(isFirstDayKey, 1);
                }

                CheckJSON();
                gameData = _inGameData;
            }

            // gameData is a copy of the struct but shares this dictionary object, so the call also
            // prepares the dictionary that ToJson writes.
            _inGameData.MissionsDictionary.OnBeforeSerialize();

            string json = JsonUtility.ToJson(gameData);
            PlayerPrefs.SetString(JSONDataKey, json);
        }

        /// <summary>
        /// Resets only the in-memory state, which has no missions drawn, so it counts as not
        /// initialized: the next save loads or creates a save as at startup. PlayerPrefs keep the
        /// old JSON until then, and XP is not touched.
        /// </summary>
        public void ClearJSON()
        {
            _inGameData = new GameData(Data.Missions, MissionsPerDay, Data.Achievements);
            _inGameData.MissionDay = GetDailyMissionID();
            IsInitialized = false;
        }

        private void CheckJSON()
        {
            // Repairs the save against the current Data: arrays of the wrong length are replaced
            // with empty ones, which discards saved seeds, and missing mission or achievement
            // entries get default state. Entries for names no longer in Data are kept.
            if (_inGameData.MissionGenerationOffset == null || _inGameData.MissionGenerationOffset.Length != MissionsPerDay)
            {
                _inGameData.MissionGenerationOffset = new int[MissionsPerDay];
            }

            if (_inGameData.DailyMissions == null || _inGameData.DailyMissions.Length != MissionsPerDay)
            {
                _inGameData.DailyMissions = new AchievementData[MissionsPerDay];
            }

            if (_inGameData.MissionsDictionary == null)
            {
                _inGameData.MissionsDictionary = new GameData.MissionDictionary();

                for (int i = 0; i < Data.Missions.Length; i++)
                {
                    _inGameData.MissionsDictionary.Add(Data.Missions[i].Name, new GameData.Mission());
                }
            }
            else
            {
                for (int i = 0; i < Data.Missions.Length; i++)
                {
                    if (!_inGameData.MissionsDictionary.ContainsKey(Data.Missions[i].Name))
                    {
                        _inGameData.MissionsDictionary.Add(Data.Missions[i].Name, new GameData.Mission());
                    }
                }
            }

            if (_inGameData.AchievementsDictionary == null)
            {
                _inGameData.AchievementsDictionary = new GameData.AchievementDictionary();

                for (int i = 0; i < Data.Achievements.Length; i++)
                {
                    _inGameData.AchievementsDictionary.Add(Data.Achievements[i].Name, new GameData.Achievement(Data.Achievements[i].Levels.Length));
                }
            }
            else
            {
                for (int i = 0; i < Data.Achievements.Length; i++)
                {
                    if (!_inGameData.AchievementsDictionary.ContainsKey(Data.Achievements[i].Name))
                    {
                        _inGameData.AchievementsDictionary.Add(Data.Achievements[i].Name, new GameData.Achievement(Data.Achievements[i].Levels.Length));
                    }

                    // A save whose JSON lacks the skipped flags gives a null array here, which is
                    // replaced with all-false flags.
                    if (_inGameData.AchievementsDictionary[Data.Achievements[i].Name].Skipped.Levels == null)
                    {
                        _inGameData.AchievementsDictionary[Data.Achievements[i].Name].Skipped = new GameData.Skipped(Data.Achievements[i].Levels.Length);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// XP is kept under its own PlayerPrefs key, outside GameData, so ClearJSON does not reset
        /// it.
        /// </summary>
        const string LevelsXPKey = "Level_XP_";

        #region XP
        /// <summary>
        /// Increments the amount of XP
        /// </summary>
        public void IncrementXP(int value)
        {
            // Stores and announces the new total without any level-up handling; AddXp and the
            // claim methods go through ApplyProgressionReward for that.
            int xp = GetXP();
            PlayerPrefs.SetInt(LevelsXPKey, xp + value);
            onXpIncremented?.Invoke(xp + value);
        }

        /// <summary>
        /// Returns the current amount of XP
        /// </summary>
        public int GetXP()
        {
            return PlayerPrefs.GetInt(LevelsXPKey, 0);
        }
        #endregion
        #endregion

        #region Maths
        /// <summary>
        /// Generates a deterministic pseudo random non-negative value from a seed.
        /// </summary>
        private int FakeRandom(int seed)
        {
            // The dot product equals the seed times the difference of the two components, so the
            // value depends on the seed alone. The cosine lies in [-1, 1], so the result is an
            // integer from 0 to 12346. The same seed always gives the same value, which the
            // mission draw depends on to reproduce a day's set.
            Vector2 vec = new Vector2(23.140692f, 2.6651442f);

            return Mathf.Abs(Mathf.RoundToInt(Mathf.Cos(Vector2.Dot(new Vector2(seed, -seed), vec)) * 12345.679f));
        }
        #endregion

        #endregion
    }
}

using System;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	/// <summary>
	///Use this Scriptable Object as the holder for all of the achievements, missions and levels. 
	/// </summary>
	public class ProgressionData : ScriptableObject
	{
		public AchievementData[] Achievements;
		public MissionData[] Missions;
		public PlayerLevel[] PlayerLevels;
		public int CurrencyRewardPerLevel;
		public GlobalMissionReward GlobalReward;
		public bool DoMissionsOverride;

		public bool HasAchievement;
		public bool HasMissions;
		public bool HasLevels;
	}


	[Serializable]
	public class AchievementData
	{
		public string Name = "";
		/// <summary>
		/// When a key is stored, it returns the key's integer as text; otherwise it returns
		/// DescriptionStr.
		/// </summary>
		public string Description
		{
			get
			{
				if (_Description != LocalizationKey.__Invalid)
					return ((int)_Description).ToString();
				else
					return DescriptionStr;
			}
			set
			{
				int keyVal;
				// Numeric text is read as a localization key; any other text is stored literally,
				// with the key set to __Invalid.
				if (int.TryParse(value, out keyVal))
				{
					_Description = (LocalizationKey)keyVal;
				}
				else
				{
					// __Invalid stands for "no key", so the getter falls back to DescriptionStr.
					_Description = LocalizationKey.__Invalid;
					DescriptionStr = value;
				}
			}
		}
		/// <summary>
		/// Keeps the data serialized under the old field name "Description".
		/// </summary>
		[UnityEngine.Serialization.FormerlySerializedAs("Description")]
		[SerializeField]
		LocalizationKey _Description = LocalizationKey.__Invalid;
		public string DescriptionStr = "";
		public bool Enabled = true;
		public AchievementLevel[] Levels;
		public bool ResetOnLaunch = false;

		public AchievementLevel this[int i]
		{
			get { return Levels[i]; }
		}
	}

	[Serializable]
	public class MissionData : AchievementData
	{
		public bool FirstDayMission;
		public bool Skippable;
	}

	[Serializable]
	public class PlayerLevel
	{
		public int XP;

        public LocalizationKey TitleKey = LocalizationKey.__Invalid;
	}

	[Serializable]
	public class GlobalMissionReward
	{
		public GlobalMissionRewardType RewardType;
		public ProgressionReward[] Rewards;
		public float Multiplier;
	}

	[Serializable]
	public struct ProgressionReward
	{
		public int CurrencyReward;
		public int XpReward;

		public ProgressionReward(int _currencyReward, int _XpReward)
		{
			CurrencyReward = _currencyReward;
			XpReward = _XpReward;
		}
	}
}

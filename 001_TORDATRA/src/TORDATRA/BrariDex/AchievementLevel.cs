/*
 * Serializable set of objective, secondary objective, reward and XP integers per level.
 */
using System;

namespace TORDATRA.BrariDex
{
	[Serializable]
	public struct AchievementLevel
	{
		public int Objective;
		public int Reward;
		public int SecondaryObjective;
		public int XPReward;
	}
}

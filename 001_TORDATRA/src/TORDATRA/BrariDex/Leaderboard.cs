/*
 * Serializable leaderboard entry holding a display name plus separate Game Center and GPGS ids.
 */
using System;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	[Serializable]
	public struct Leaderboard
	{
		public string name;

		[Tooltip("For GameCenter, the given id is appended to the bundle identifier.")]
		public string gameCenterId;

		public string gpgsId;
	}
}

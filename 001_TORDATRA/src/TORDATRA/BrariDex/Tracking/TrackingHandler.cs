/*
 * ScriptableObject base that TrackingManager calls for session starts and event logging.
 */
using UnityEngine;

namespace TORDATRA.BrariDex.Tracking
{
	public abstract class TrackingHandler : ScriptableObject
	{
		public abstract void OnStartSession();

		public abstract void LogEvent(string name, object parameters);
	}
}

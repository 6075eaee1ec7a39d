namespace TORDATRA.BrariDex
{
	/// <summary>
	/// Named localization ids; each value is the id of its row in the localization CSV. Ids used
	/// only as numbers in the code (such as 1007 or 1281) have rows but no name here.
	/// </summary>
	public enum LocalizationKey : int
	{
		/// <summary>
		/// No key: the caller falls back to its plain text.
		/// </summary>
		__Invalid = -1,
		/// <summary>
		/// The unset value: a LocalizationKeyHolder then uses its string key.
		/// </summary>
		NONE = 0,

		BP_Close = 2001,
		COMMON_CLOSE = 2002,

		DAILY_GIFT_AVAILABLE_1 = 2003,
		DAILY_GIFT_AVAILABLE_2 = 2004,

		MISSION_PASSED = 2005,
		NOTIFICATION_ACHIEVEMENT = 2006,
		NOTIFICATION_NEW_MISSION_TITLE = 2007,
		NOTIFICATION_NEW_MISSION_MESSAGE = 2008,

		NOTIF_WHEEL_READY_TITLE = 2009,
		NOTIF_WHEEL_READY_MESSAGE = 2010,
	}
}

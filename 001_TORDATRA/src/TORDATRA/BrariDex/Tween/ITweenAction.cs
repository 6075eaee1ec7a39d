namespace TORDATRA.BrariDex.Tween
{
	/// <summary>
	/// Marker for the typed tween actions, so one field can hold any of them.
	/// </summary>
	internal interface ITweenAction
	{
	}
}

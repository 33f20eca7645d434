/// <summary>
/// The outcomes a popup can report; Ok is the default value.
/// </summary>
public enum PopupResult
{
	Ok,
	Cancel,
	GooglePlayLeaderboards,
	GooglePlayAchievements,
}

/// <summary>
/// For missions that span several games, Consecutive resets the count after a missed run, while Any
/// keeps it.
/// </summary>
public enum MissionSingleGameRepeatRule
{
	Unknown,
	Any,
	Consecutive,
}

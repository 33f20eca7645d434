/// <summary>
/// The kinds of target a mission can set: an exact value, a range or a threshold.
/// </summary>
public enum MissionTargetRule
{
	Unknown,
	Exact,
	Range,
	Threshold,
}

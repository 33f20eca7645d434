/// <summary>
/// The run metric a mission checks; Missions parses the name into CurrentGameMetric, so each used
/// name must exist there as well.
/// </summary>
public enum MissionType
{
	Unknown,
	Points,
	Seconds,
	Nuts,
	Spanners,
	MysteryBoxes,
	Cogs,
	Helmets,
}

/// <summary>
/// Run counters; any value past Cogs is treated as Helmets.
/// </summary>
public enum CurrentGameMetric
{
	Points,
	Seconds,
	Nuts,
	Spanners,
	MysteryBoxes,
	Cogs,
	Helmets,
}

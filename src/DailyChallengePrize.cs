/// <summary>
/// Prizes a daily challenge can award: nuts or a mystery box.
/// </summary>
public enum DailyChallengePrize
{
	Nuts,
	MysteryBox,
}

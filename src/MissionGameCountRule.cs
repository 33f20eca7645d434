/// <summary>
/// Whether a mission is met in one run or counted over several runs; Missions treats Unknown the
/// same as OneGame.
/// </summary>
public enum MissionGameCountRule
{
	Unknown,
	OneGame,
	SeveralGames,
}

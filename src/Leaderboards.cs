/// <summary>
/// Holds the leaderboard id used for high scores.
/// </summary>
public static class Leaderboards
{
	public const string id = "highscore";
}

/*
 * The time range passed to SocialGamingSystem.ShowLeaderboard; AllTime is the only choice.
 */
namespace SocialGaming
{
	public enum LeaderboardTimeScope
	{
		AllTime,
	}
}

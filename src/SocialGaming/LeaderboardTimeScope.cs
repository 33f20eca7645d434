namespace SocialGaming
{
	public enum LeaderboardTimeScope
	{
		Today,
		Week,
		AllTime,
	}
}

/// <summary>
/// Google Play game services leaderboards and achievements; available once initialised.
/// </summary>
public class GooglePlaySocialGaming : SocialGamingSystem
{
	public override void Init()
	{
		PlayGameServices.init();
	}

	public override bool IsAvailable()
	{
		return PlayGameServices.initialised;
	}

	public override bool IsAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}

	public override void ShowLeaderboard(string leaderboardId, SocialGaming.LeaderboardTimeScope timeScope)
	{
		PlayGameServices.showLeaderboard(leaderboardId);
	}

	public override void ShowAchievements()
	{
		PlayGameServices.showAchievements();
	}
}

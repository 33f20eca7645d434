/// <summary>
/// Amazon GameCircle leaderboards and achievements.
/// </summary>
public class GameCircleSocialGaming : SocialGamingSystem
{
	public override void Init()
	{
		GameCircle.init(true, true);
	}

	/// <summary>
	/// Reports whether the service is ready, which is separate from whether the player is signed
	/// in.
	/// </summary>
	public override bool IsAvailable()
	{
		return GameCircle.isServiceReady();
	}

	public override bool IsAuthenticated()
	{
		return GameCircle.isSignedIn();
	}

	/// <summary>
	/// Neither leaderboardId nor timeScope is used; every call opens the same leaderboards overlay.
	/// </summary>
	public override void ShowLeaderboard(string leaderboardId, SocialGaming.LeaderboardTimeScope timeScope)
	{
		GameCircle.showLeaderboardsOverlay();
	}

	public override void ShowAchievements()
	{
		GameCircle.showAchievementsOverlay();
	}
}

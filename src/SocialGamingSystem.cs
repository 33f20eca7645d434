using UnityEngine;

/// <summary>
/// Base for the leaderboard and achievement services; unavailable unless a platform overrides it.
/// </summary>
public abstract class SocialGamingSystem : MonoBehaviour
{
	public virtual void Init()
	{
	}

	public virtual bool IsAvailable()
	{
		return false;
	}

	public virtual bool IsAuthenticated()
	{
		return false;
	}

	public virtual void ShowLeaderboard(string leaderboardId, SocialGaming.LeaderboardTimeScope timeScope)
	{
	}

	public virtual void ShowAchievements()
	{
	}
}

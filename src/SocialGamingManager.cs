using System;
using UnityEngine;

/// <summary>
/// Picks the leaderboard service in Awake, so it is there before anyone asks; Main calls Init.
/// </summary>
public class SocialGamingManager : MonoBehaviour
{
	[Serializable]
	public class Config
	{
		public bool disabled;
	}

	private static SocialGamingManager _instance;
	private static SocialGamingSystem _system;

	public Config android;

	public static SocialGamingManager instance { get { return _instance; } }

	public static SocialGamingSystem system { get { return _system; } }

	void Awake()
	{
		_instance = this;
		if (android.disabled)
		{
			_system = gameObject.AddComponent<DummySocialGaming>();
		}
		else if (AndroidUtils.isAmazonBuild)
		{
			_system = gameObject.AddComponent<GameCircleSocialGaming>();
		}
		else
		{
			_system = gameObject.AddComponent<GooglePlaySocialGaming>();
		}
	}
}

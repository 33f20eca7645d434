using System;
using UnityEngine;

/// <summary>
/// Base for the video ad back ends; no ad is available unless a platform overrides it.
/// </summary>
public abstract class VGLSystem : MonoBehaviour
{
	/// <summary>
	/// The percentage of the ad watched.
	/// </summary>
	public static Action<int> onAdPlayed;

	protected virtual void Awake()
	{
	}

	public virtual void Init(string appId)
	{
	}

	public virtual bool IsAdAvailable()
	{
		return false;
	}

	public virtual bool ShowAd(VGL.AdType type)
	{
		return false;
	}

	protected void INIT(string appId)
	{
	}

	protected void SHOW_AD_BEGIN(VGL.AdType type)
	{
	}

	protected void SHOW_AD_END(int percentage)
	{
		if (onAdPlayed != null)
		{
			onAdPlayed(percentage);
		}
	}
}

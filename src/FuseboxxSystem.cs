using System;
using UnityEngine;

/// <summary>
/// Fuseboxx ads: a request answers onRequestAd, a shown ad raises onCloseAd when it closes.
/// </summary>
public class FuseboxxSystem : MonoBehaviour
{
	private static FuseboxxSystem _instance;
	public static FuseboxxSystem instance { get { return _instance; } }

	/// <summary>
	/// success, message.
	/// </summary>
	public static Action<bool, string> onRequestAd;
	public static Action onCloseAd;

	void Awake()
	{
		_instance = this;
		FuseboxxAndroidManager.adRequestFinishedEvent += OnAdRequestFinished;
		FuseboxxAndroidManager.adClosedEvent += OnAdClosed;
	}

	public void RequestAd()
	{
		FuseboxxAndroid.requestAd();
	}

	public void ShowAd()
	{
		FuseboxxAndroid.showAd();
	}

	private void OnAdRequestFinished(bool success, string s)
	{
		if (onRequestAd != null)
		{
			onRequestAd(success, s);
		}
	}

	private void OnAdClosed()
	{
		if (onCloseAd != null)
		{
			onCloseAd();
		}
	}
}

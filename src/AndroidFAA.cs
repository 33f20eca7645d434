using UnityEngine;

#if UNITY_ANDROID
using FAA;
using System;
using System.Collections.Generic;

public class AndroidFAA : FAASystem
{
	private int numQueuedEvends;
	private string _key;
	private FAA.Ads __ads;
	private bool _sessionActive;

	public AndroidFAA ()
	{
	}

	protected override void Awake ()
	{
		base.Awake ();
		_sessionActive = false;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public override void Init (string key, FAA.Ads ads, bool analytics)
	{
		INIT (key, ads, analytics);
		FlurryAndroid.onStartSession (key, ads == FAA.Ads.None ? false : true, false);
		_key = key;
		__ads = ads;
		_sessionActive = true;
	}

	public override void SetUserInfo (string id, int? age, string gender)
	{
		SET_USER_INFO (id, age, gender);
		if (id != null)
		{
			FlurryAndroid.setUserID (id);
		}
		if (age.HasValue)
		{
			FlurryAndroid.setAge (age.Value);
		}
	}

	public override void LogEvent (string eventName, EventParameters parameters, bool isTimed)
	{
		if (!_analytics)
		{
			return;
		}
		LOG_EVENT (eventName, parameters, isTimed);
		if (parameters == null)
		{
			FlurryAndroid.logEvent (eventName, isTimed);
		}
		else
		{
			Dictionary<string, string> dic = new Dictionary<string, string> (parameters);
			FlurryAndroid.logEvent (eventName, dic, isTimed);
		}
		numQueuedEvends++;
	}

	public override void LogEvent (string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		if (!_analytics)
		{
			return;
		}
		LOG_EVENT (eventName, parameters, isTimed);
		if (parameters == null)
		{
			FlurryAndroid.logEvent (eventName, isTimed);
		}
		else
		{
			FlurryAndroid.logEvent (eventName, parameters, isTimed);
		}
	}

	public override void EndTimedEvent (string eventName)
	{
		if (!_analytics)
		{
			return;
		}
		END_TIMED_EVENT (eventName);
		FlurryAndroid.endTimedEvent (eventName);
	}

	public void SubmitEvents ()
	{
		if (numQueuedEvends > 0)
		{
			numQueuedEvends = 0;
			_sessionActive = false;
		}
	}

	public void RestartSession ()
	{
		if (!_sessionActive)
		{
			FlurryAndroid.onStartSession (_key, __ads == FAA.Ads.None ? false : true, false);
			_sessionActive = true;
		}
	}

	void OnApplicationFocus (bool state)
	{
		if (state)
		{
			RestartSession ();
		}
		else
		{
			SubmitEvents ();
		}
	}

	public override bool FetchAd (string space, AdType type, Action<bool, string> onCompletionAction)
	{
		if (_ads == FAA.Ads.None)
		{
			return false;
		}
		FETCH_AD_BEGIN (space, type, onCompletionAction);
		Action cleanUp = null;
		Action<string> onFail = (s) =>
		{
			FETCH_AD_END (false, s);
			cleanUp ();
		};
		Action<string> onSuccess = (s) =>
		{
			FETCH_AD_END (true, s);
			cleanUp ();
		};
		cleanUp += () =>
		{
			FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= onFail;
			FlurryAndroidManager.spaceDidReceiveAdEvent -= onSuccess;
		};
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += onFail;
		FlurryAndroidManager.spaceDidReceiveAdEvent += onSuccess;
		FlurryAndroid.fetchAdsForSpace (space, Convert (type));
		return true;
	}

	public override bool ShowBannerAd (string space, AdType type)
	{
		if (_ads == FAA.Ads.None)
		{
			return false;
		}
		SHOW_BANNER_AD (space, type);
		FlurryAndroid.displayAd (space, Convert (type), 1000L);
		return true;
	}

	public override bool ShowFullscreenAd (string space, Action<bool, string> onCompletionAction, bool isReward = false)
	{
		if (_ads == FAA.Ads.None)
		{
			return false;
		}
		SHOW_FULLSCREEN_AD_BEGIN (space, onCompletionAction, isReward);
		Action cleanUp = null;
		Action<string> onFail = (s) =>
		{
			SHOW_FULLSCREEN_AD_END (false, s);
			cleanUp ();
		};
		Action<string> onSuccess = (s) =>
		{
			SHOW_FULLSCREEN_AD_END (true, s);
			if(isReward)
			{
				BroadcastMessage("FAAListener", FAARewards.FAARewardsMessage.startRewardRetrieveByMacAddress);
			}
			cleanUp ();
		};
		cleanUp += () =>
		{
			FlurryAndroidManager.onRenderFailedEvent -= onFail;
			FlurryAndroidManager.onAdClosedEvent -= onSuccess;
		};
		FlurryAndroidManager.onRenderFailedEvent += onFail;
		FlurryAndroidManager.onAdClosedEvent += onSuccess;
		FlurryAndroid.displayAd (space, Convert (AdType.Fullscreen), 1000L);
		return true;
	}

	public override bool RemoveAd (string space)
	{
		if (_ads == FAA.Ads.None)
		{
			return false;
		}
		REMOVE_AD (space);
		FlurryAndroid.removeAd (space);
		return true;
	}

	private FlurryAdPlacement Convert (AdType type)
	{
		switch (type)
		{
			case AdType.Fullscreen:
				return FlurryAdPlacement.FullScreen;
			case AdType.BannerTop:
				return FlurryAdPlacement.BannerTop;
			case AdType.BannerBottom:
				return FlurryAdPlacement.BannerBottom;
		}
		return FlurryAdPlacement.BannerBottom;
	}
}
#endif // UNITY_ANDROID

/*
 * No-op FAASystem that FAAManager adds when the configuration is disabled or no platform
 * implementation applies. Analytics calls are dropped. Every ad call returns false without calling
 * its completion callback, so callers waiting on a callback must rely on that false return
 * instead.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DummyFAA : FAASystem
{
	public DummyFAA ()
	{
	}

	public override void Init (string key, FAA.Ads ads, bool analytics)
	{
	}

	public override void SetUserInfo (string id, int? age, string gender)
	{
	}

	public override void LogEvent (string eventName, FAA.EventParameters parameters, bool isTimed)
	{
	}

	public override void LogEvent (string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
	}

	public override void EndTimedEvent (string eventName)
	{
	}

	public override bool FetchAd (string space, FAA.AdType type, Action<bool, string> onCompletionAction)
	{
		return false;
	}

	public override bool ShowBannerAd (string space, FAA.AdType type)
	{
		return false;
	}

	public override bool ShowFullscreenAd (string space, Action<bool, string> onCompletionAction, bool isReward = false)
	{
		return false;
	}

	public override bool RemoveAd (string space)
	{
		return false;
	}
}

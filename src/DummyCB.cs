using System;
using UnityEngine;

/// <summary>
/// Chosen when the config is disabled or the platform has no back end. Every call does nothing and
/// no callback is ever invoked, so callers must not wait on one.
/// </summary>
public class DummyCB : CBSystem
{
	public DummyCB ()
	{
	}

	public override void Init (string appId, string appSignature)
	{
	}

	public override void CacheInterstitial (string id, System.Action<bool, string> onCompletionAction)
	{
	}

	public override bool IsInterstitialCached (string id)
	{
		return false;
	}

	public override bool ShowInterstitial (string id, System.Action<CB.FinishType, string> onCompletionAction)
	{
		return false;
	}

	public override void CacheMoreApps (System.Action<bool> onCompletionAction)
	{
	}

	public override void ShowMoreApps (System.Action<CB.FinishType> onCompletionAction)
	{
	}
}

/*
 * Abstract base for the ad-service components. A subclass starts a request, calls the matching
 * BEGIN helper to store the caller's callback, and later calls the END helper, which invokes that
 * stored callback if one was given. Each of the four request kinds holds only one pending
 * callback, so a second BEGIN before the first END replaces the earlier callback. The virtual
 * defaults do nothing, and the two bool queries return false.
 */
using System;
using UnityEngine;

public abstract class CBSystem : MonoBehaviour
{
	/// <summary>
	/// There is one slot per request kind, and an END helper leaves its slot set after invoking it,
	/// so a repeated END reaches the same callback again.
	/// </summary>
	private Action<bool, string> _cacheInterstitialAction;
	private Action<CB.FinishType, string> _showInterstitialAction;
	private Action<bool> _cacheMoreAppsAction;
	private Action<CB.FinishType> _showMoreAppsAction;

	protected CBSystem ()
	{
	}

	// NOTE: Required because Intellisense (Unity bug).
	protected virtual void Awake ()
	{
	}

	protected virtual void OnDestroy ()
	{
	}

	public virtual void Init (string appId, string appSignature)
	{
	}

	public virtual void CacheInterstitial (string id, System.Action<bool, string> onCompletionAction)
	{
	}

	public virtual bool IsInterstitialCached (string id)
	{
		return false;
	}

	/// <summary>
	/// The default shows nothing and never calls onCompletionAction, so callers must rely on the
	/// false return.
	/// </summary>
	public virtual bool ShowInterstitial (string id, System.Action<CB.FinishType, string> onCompletionAction)
	{
		return false;
	}

	public virtual void CacheMoreApps (System.Action<bool> onCompletionAction)
	{
	}

	public virtual void ShowMoreApps (System.Action<CB.FinishType> onCompletionAction)
	{
	}

	protected void INIT (string appId, string appSignature)
	{
	}

	protected void CACHE_INTERSTITIAL_BEGIN (string id, System.Action<bool, string> action)
	{
		_cacheInterstitialAction = action;
	}

	protected void CACHE_INTERSTITIAL_END (bool success, string s)
	{
		if (_cacheInterstitialAction != null)
		{
			_cacheInterstitialAction (success, s);
		}
	}

	protected void SHOW_INTERSTITIAL_BEGIN (string id, System.Action<CB.FinishType, string> action)
	{
		_showInterstitialAction = action;
	}

	protected void SHOW_INTERSTITIAL_END (CB.FinishType finishType, string s)
	{
		if (_showInterstitialAction != null)
		{
			_showInterstitialAction (finishType, s);
		}
	}

	protected void CACHE_MORE_APPS_BEGIN (System.Action<bool> action)
	{
		_cacheMoreAppsAction = action;
	}

	protected void CACHE_MORE_APPS_END (bool success)
	{
		if (_cacheMoreAppsAction != null)
		{
			_cacheMoreAppsAction (success);
		}
	}

	protected void SHOW_MORE_APPS_BEGIN (System.Action<CB.FinishType> action)
	{
		_showMoreAppsAction = action;
	}

	protected void SHOW_MORE_APPS_END (CB.FinishType finishType)
	{
		if (_showMoreAppsAction != null)
		{
			_showMoreAppsAction (finishType);
		}
	}
}

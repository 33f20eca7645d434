/*
 * Shared Chartboost caching for the platform subclasses. Each cache request subscribes a success
 * handler and a failure handler to ChartboostAndroidManager events, then starts the request, and
 * removes both handlers when either one fires. Showing is left to subclasses, and the versions
 * here show nothing.
 */
using System;

public abstract class CommonCB : CBSystem
{
	protected CommonCB ()
	{
	}

	public override void Init (string appId, string appSignature)
	{
	}

	public override void CacheInterstitial (string id, System.Action<bool, string> onCompletionAction)
	{
		CACHE_INTERSTITIAL_BEGIN (id, onCompletionAction);
		System.Action done = null;
		System.Action<string> onCached = (s) =>
		{
			done ();
			CACHE_INTERSTITIAL_END (true, s);
		};
		System.Action<string> onFailed = (s) =>
		{
			done ();
			CACHE_INTERSTITIAL_END (false, s);
		};
		// Both handlers are removed together, so whichever of success or failure arrives first
		// ends the request, and the other no longer reaches it.
		done = () =>
		{
			ChartboostAndroidManager.didCacheInterstitialEvent -= onCached;
			ChartboostAndroidManager.didFailToCacheInterstitialEvent -= onFailed;
		};
		// Subscribing before calling cacheInterstitial means the handlers are already in place
		// whenever the result event is raised.
		ChartboostAndroidManager.didCacheInterstitialEvent += onCached;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += onFailed;
		ChartboostAndroid.cacheInterstitial (id);
	}

	public override bool IsInterstitialCached (string id)
	{
		return ChartboostAndroid.hasCachedInterstitial (id);
	}

	public override bool ShowInterstitial (string id, System.Action<CB.FinishType, string> onCompletionAction)
	{
		// Returns false without showing anything or storing the callback; AndroidCB overrides this
		// with a real show.
		return false;
	}

	public override void CacheMoreApps (System.Action<bool> onCompletionAction)
	{
		CACHE_MORE_APPS_BEGIN (onCompletionAction);
		System.Action done = null;
		System.Action onCached = () =>
		{
			done ();
			CACHE_MORE_APPS_END (true);
		};
		System.Action onFailed = () =>
		{
			done ();
			CACHE_MORE_APPS_END (false);
		};
		done = () =>
		{
			ChartboostAndroidManager.didCacheMoreAppsEvent -= onCached;
			ChartboostAndroidManager.didFailToCacheMoreAppsEvent -= onFailed;
		};
		ChartboostAndroidManager.didCacheMoreAppsEvent += onCached;
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent += onFailed;
		ChartboostAndroid.cacheMoreApps ();
	}

	public override void ShowMoreApps (System.Action<CB.FinishType> onCompletionAction)
	{
	}
}

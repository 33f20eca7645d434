// Stand-in for the Chartboost plug-in (Android): nothing is cached until a test says so; records caches and shows.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid
{
    public static string appId, appSignature;
    public static readonly List<string> cacheRequests = new();
    public static readonly List<string> shown = new();
    public static readonly HashSet<string> cached = new();
    public static int moreAppsCacheRequests, moreAppsShown;

    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
    {
        ChartboostAndroid.appId = appId; ChartboostAndroid.appSignature = appSignature;
    }

    public static void cacheInterstitial(string location) { cacheRequests.Add(location); }

    public static bool hasCachedInterstitial(string location) { return cached.Contains(location); }

    public static void showInterstitial(string location)
    {
        shown.Add(location);
        cached.Remove(location);
    }

    public static void cacheMoreApps() { moreAppsCacheRequests++; }

    public static void showMoreApps() { moreAppsShown++; }

    public static void CacheSucceeds(string location)
    {
        cached.Add(location);
        ChartboostAndroidManager.didCacheInterstitialEvent?.Invoke(location);
    }

    public static void CacheFails(string location) { ChartboostAndroidManager.didFailToCacheInterstitialEvent?.Invoke(location); }

    // reason: "dismiss", "close" or "click".
    public static void FinishInterstitial(string reason) { ChartboostAndroidManager.didFinishInterstitialEvent?.Invoke(reason); }

    public static void CacheMoreAppsSucceeds() { ChartboostAndroidManager.didCacheMoreAppsEvent?.Invoke(); }

    public static void CacheMoreAppsFails() { ChartboostAndroidManager.didFailToCacheMoreAppsEvent?.Invoke(); }

    public static void FinishMoreApps(string reason) { ChartboostAndroidManager.didFinishMoreAppsEvent?.Invoke(reason); }

    public static void CloseMoreApps() { ChartboostAndroidManager.didCloseMoreAppsEvent?.Invoke(); }

    public static void Reset()
    {
        appId = appSignature = null;
        cacheRequests.Clear();
        shown.Clear();
        cached.Clear();
        moreAppsCacheRequests = moreAppsShown = 0;
        Prime31.StandIn.ClearEvents(typeof(ChartboostAndroidManager));
    }
}

public class ChartboostAndroidManager : MonoBehaviour
{
    public static Action<string> didCacheInterstitialEvent;
    public static Action<string> didFailToCacheInterstitialEvent;
    public static Action<string> didFinishInterstitialEvent;
    public static Action didCacheMoreAppsEvent;
    public static Action didFailToCacheMoreAppsEvent;
    public static Action<string> didFinishMoreAppsEvent;
    public static Action didCloseMoreAppsEvent;
}

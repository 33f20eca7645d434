// Stand-in for the Chartboost plug-in (Android): nothing is cached until a test says so; records caches and shows.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid
{
    public static string appId;
    public static readonly List<string> cacheRequests = new();
    public static readonly List<string> shown = new();
    public static readonly HashSet<string> cached = new();

    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
    {
        ChartboostAndroid.appId = appId;
    }

    public static void cacheInterstitial(string location) { cacheRequests.Add(location); }

    public static bool hasCachedInterstitial(string location) { return cached.Contains(location); }

    public static void showInterstitial(string location)
    {
        shown.Add(location);
        cached.Remove(location);
    }

    /// <summary>
    /// Both calls do nothing here, so no more-apps event is ever raised, unlike the plug-in, which
    /// caches or shows the more-apps page and reports it through these events.
    /// </summary>
    public static void cacheMoreApps() { }

    public static void showMoreApps() { }

    public static void CacheSucceeds(string location)
    {
        cached.Add(location);
        ChartboostAndroidManager.didCacheInterstitialEvent?.Invoke(location);
    }

    public static void CacheFails(string location) { ChartboostAndroidManager.didFailToCacheInterstitialEvent?.Invoke(location); }

    // reason: "dismiss", "close" or "click".
    public static void FinishInterstitial(string reason) { ChartboostAndroidManager.didFinishInterstitialEvent?.Invoke(reason); }

    public static void Reset()
    {
        appId = null;
        cacheRequests.Clear();
        shown.Clear();
        cached.Clear();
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

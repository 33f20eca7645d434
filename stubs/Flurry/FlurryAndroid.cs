// Stand-in for the Flurry analytics and ads plug-in (Android): records what it was asked; a test raises the ad events.
using System;
using System.Collections.Generic;

public enum FlurryAdPlacement { FullScreen, BannerTop, BannerBottom }

public static class FlurryAndroid
{
    public static readonly List<(string apiKey, bool initializeAds)> sessions = new();
    public static readonly List<(string name, Dictionary<string, string> parameters, bool timed)> events = new();

    public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) { sessions.Add((apiKey, initializeAds)); }

    public static void setUserID(string userId) { }

    public static void setAge(int age) { }

    public static void logEvent(string eventName, bool isTimed) { events.Add((eventName, null, isTimed)); }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        events.Add((eventName, parameters == null ? null : new Dictionary<string, string>(parameters), isTimed));
    }

    public static void endTimedEvent(string eventName) { }

    /// <summary>
    /// Fetching and displaying do nothing here, so nothing raises spaceDidReceiveAdEvent,
    /// spaceDidFailToReceiveAdEvent or onRenderFailedEvent, unlike the plug-in, which loads and
    /// shows an ad.
    /// </summary>
    public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement placement) { }

    public static void displayAd(string adSpace, FlurryAdPlacement placement, long timeout) { }

    public static void removeAd(string adSpace) { }

    public static void CloseAd(string space) { FlurryAndroidManager.onAdClosedEvent?.Invoke(space); }

    public static void Reset()
    {
        sessions.Clear();
        events.Clear();
        Prime31.StandIn.ClearEvents(typeof(FlurryAndroidManager));
    }
}

public static class FlurryAndroidManager
{
    public static Action<string> spaceDidReceiveAdEvent;
    public static Action<string> spaceDidFailToReceiveAdEvent;
    public static Action<string> onAdClosedEvent;
    public static Action<string> onRenderFailedEvent;
}

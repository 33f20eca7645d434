// Stand-in for the Vungle video ad plug-in (Android): no video is available until a test says so;
// shows are kept and a test ends them with the share watched.
using System;
using System.Collections.Generic;

public static class VungleAndroid
{
    public static string appId;
    public static bool videoAvailable;
    public static readonly List<bool> shown = new();

    public static void init(string appId) { VungleAndroid.appId = appId; }

    public static bool isVideoAvailable() { return videoAvailable; }

    public static void displayAdvert(bool incentivized)
    {
        shown.Add(incentivized);
        videoAvailable = false;
    }

    public static void EndAd(int watchedPercent) { VungleAndroidManager.onAdEndEvent?.Invoke(watchedPercent); }

    public static void Reset()
    {
        appId = null;
        videoAvailable = false;
        shown.Clear();
        Prime31.StandIn.ClearEvents(typeof(VungleAndroidManager));
    }
}

public static class VungleAndroidManager
{
    public static Action<int> onAdEndEvent;
}

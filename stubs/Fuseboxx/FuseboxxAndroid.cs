// Stand-in for the Fuseboxx ad plug-in (Android): ad requests and shows are kept; a test answers a
// request and closes an ad.
using System;

public static class FuseboxxAndroid
{
    public static int requests, shows;

    public static void requestAd() { requests++; }

    public static void showAd() { shows++; }

    public static void AnswerRequest(bool loaded, string message) { FuseboxxAndroidManager.adRequestFinishedEvent?.Invoke(loaded, message); }

    public static void CloseAd() { FuseboxxAndroidManager.adClosedEvent?.Invoke(); }

    public static void Reset()
    {
        requests = shows = 0;
        Prime31.StandIn.ClearEvents(typeof(FuseboxxAndroidManager));
    }
}

public static class FuseboxxAndroidManager
{
    public static Action<bool, string> adRequestFinishedEvent;
    public static Action adClosedEvent;
}

// Stand-in for the Prime31 Twitter plug-in (Android): nobody is logged in and the login dialog stays
// unanswered until a test answers it; posts are kept and answered by a test.
using System;
using System.Collections.Generic;

public static class TwitterAndroid
{
    public static string consumerKey, username;
    public static int loginDialogs;
    public static readonly List<string> posts = new();

    public static void init(string consumerKey, string consumerSecret)
    {
        TwitterAndroid.consumerKey = consumerKey;
    }

    public static bool isLoggedIn() { return username != null; }

    public static void showLoginDialog() { loginDialogs++; }

    public static void postStatusUpdate(string status) { posts.Add(status); }

    public static void LogIn(string name) { username = name; TwitterAndroidManager.loginSucceededEvent?.Invoke(name); }

    public static void CompleteRequest() { TwitterAndroidManager.requestSucceededEvent?.Invoke(); }

    public static void Reset()
    {
        consumerKey = username = null;
        loginDialogs = 0;
        posts.Clear();
        Prime31.StandIn.ClearEvents(typeof(TwitterAndroidManager));
    }
}

public static class TwitterAndroidManager
{
    public static Action<string> loginSucceededEvent;
    public static Action<string> loginFailedEvent;
    public static Action requestSucceededEvent;
    public static Action<string> requestFailedEvent;
}

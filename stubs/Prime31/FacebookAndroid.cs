// Stand-in for the Prime31 Facebook plug-in (Android): no session until a test opens one; records logins and dialogs.
using System;
using System.Collections.Generic;
using Prime31;

public static class FacebookAndroid
{
    static bool _session;
    static string _accessToken;
    static readonly List<object> _permissions = new();

    public static bool initialised;
    public static int loginCalls;
    public static readonly List<string[]> reauthorizations = new();
    public static readonly List<Dictionary<string, object>> shareDialogs = new();

    public static void init(bool printKeyHash) { initialised = true; }

    public static bool isSessionValid() { return _session; }

    public static List<object> getSessionPermissions() { return new List<object>(_permissions); }

    public static string getAccessToken() { return _session ? _accessToken : null; }

    /// <summary>
    /// Only counts the call; no session opens until a test calls OpenSession, unlike the plug-in,
    /// which runs the login flow.
    /// </summary>
    public static void login() { loginCalls++; }

    public static void logout()
    {
        _session = false;
        _accessToken = null;
        _permissions.Clear();
    }

    /// <summary>
    /// Only keeps a copy of the request, unlike the plug-in, which asks the user; the permissions
    /// are granted only through GrantPublishPermissions.
    /// </summary>
    public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
    {
        reauthorizations.Add((string[])permissions.Clone());
    }

    /// <summary>
    /// Shows nothing and raises no dialog event, unlike the plug-in, which opens the dialog.
    /// </summary>
    public static void showDialog(string dialogType, Dictionary<string, string> parameters) { }

    // The caller clears its dictionary right after the call, so a copy is kept.
    public static void showFacebookShareDialog(Dictionary<string, object> parameters)
    {
        shareDialogs.Add(parameters == null ? null : new Dictionary<string, object>(parameters));
    }

    // The session's permissions are also what the server reports.
    public static void OpenSession(string accessToken, params string[] permissions)
    {
        _session = true;
        _accessToken = accessToken;
        _permissions.Clear();
        _permissions.AddRange(permissions);
        Facebook.instance.serverPermissions = new List<string>(permissions);
        FacebookManager.sessionOpenedEvent?.Invoke();
    }

    // With no permissions given, grants those of the last reauthorization request.
    public static void GrantPublishPermissions(params string[] permissions)
    {
        if (permissions.Length == 0 && reauthorizations.Count > 0)
            permissions = reauthorizations[reauthorizations.Count - 1];
        foreach (var p in permissions)
        {
            if (!_permissions.Contains(p))
                _permissions.Add(p);
            if (!Facebook.instance.serverPermissions.Contains(p))
                Facebook.instance.serverPermissions.Add(p);
        }
        FacebookManager.reauthorizationSucceededEvent?.Invoke();
    }

    public static void SucceedShareDialog(Dictionary<string, object> result) { FacebookManager.shareDialogSucceededEvent?.Invoke(result); }

    // Resets the whole family: also Facebook.instance and FacebookManager.
    public static void Reset()
    {
        logout();
        initialised = false;
        loginCalls = 0;
        reauthorizations.Clear();
        shareDialogs.Clear();
        Facebook.Reset();
        StandIn.ClearEvents(typeof(FacebookManager));
    }
}

namespace Prime31
{
    public static class FacebookManager
    {
        public static Action sessionOpenedEvent;
        public static Action<P31Error> loginFailedEvent;
        public static Action reauthorizationSucceededEvent;
        public static Action<P31Error> reauthorizationFailedEvent;
        public static Action<string> dialogCompletedWithUrlEvent;
        public static Action<P31Error> dialogFailedEvent;
        public static Action<Dictionary<string, object>> shareDialogSucceededEvent;
        public static Action<P31Error> shareDialogFailedEvent;
    }
}

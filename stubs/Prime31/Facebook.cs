// Stand-in for the Prime31 Facebook graph API: records every request and answers at once from what a test gave it.
using System;
using System.Collections.Generic;
using Prime31;

public class Facebook
{
    static Facebook _instance = new Facebook();
    public static Facebook instance { get { return _instance; } }

    public readonly List<(string path, HTTPVerb verb, Dictionary<string, object> parameters)> requests = new();
    public readonly Dictionary<string, string> graphResults = new();
    public FacebookMeResult me;
    public List<string> serverPermissions = new();
    int _posts;

    // The answer for that path, any verb (decoded json).
    public void SetGraphResult(string path, string json) { graphResults[path] = json; }

    internal static void Reset() { _instance = new Facebook(); }

    public void graphRequest(string path, HTTPVerb verb, Action<string, object> handler) { graphRequest(path, verb, null, handler); }

    // No session: error. Path set: its result. Write: {"id": n}, n counting writes. Else 404.
    public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> handler)
    {
        requests.Add((path, verb, parameters == null ? null : new Dictionary<string, object>(parameters)));
        string error = null, json;
        object result = null;
        if (!FacebookAndroid.isSessionValid())
            error = "no session";
        else if (graphResults.TryGetValue(path, out json))
            result = JsonExtensions.Decode(json);
        else if (verb != HTTPVerb.GET)
            result = new Dictionary<string, object> { { "id", (++_posts).ToString() } };
        else
            error = "404 " + path;
        handler?.Invoke(error, result);
    }

    public void postMessage(string message, Action<string, object> handler)
    {
        Post("me/feed", handler, "message", message);
    }

    public void postMessageWithLink(string message, string link, string linkName, Action<string, object> handler)
    {
        Post("me/feed", handler, "message", message, "link", link, "name", linkName);
    }

    public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> handler)
    {
        Post("me/feed", handler, "message", message, "link", link, "name", linkName, "picture", linkToImage, "caption", caption);
    }

    public void postImage(byte[] image, string message, Action<string, object> handler)
    {
        Post("me/photos", handler, "image", image, "message", message);
    }

    public void postImageToAlbum(byte[] image, string caption, string albumId, Action<string, object> handler)
    {
        Post(albumId + "/photos", handler, "image", image, "caption", caption);
    }

    void Post(string path, Action<string, object> handler, params object[] keysAndValues)
    {
        var parameters = new Dictionary<string, object>();
        for (int i = 0; i < keysAndValues.Length; i += 2)
            parameters[(string)keysAndValues[i]] = keysAndValues[i + 1];
        graphRequest(path, HTTPVerb.POST, parameters, handler);
    }

    /// <summary>
    /// Answers at once from the local session flag, unlike the plug-in, which asks the server
    /// whether the session's token is still good.
    /// </summary>
    public void checkSessionValidityOnServer(Action<bool> handler) { handler?.Invoke(FacebookAndroid.isSessionValid()); }

    /// <summary>
    /// Reports serverPermissions as set by OpenSession, GrantPublishPermissions or a test, rather
    /// than asking the server as the plug-in does.
    /// </summary>
    public void getSessionPermissionsOnServer(Action<string, List<string>> handler)
    {
        if (FacebookAndroid.isSessionValid())
            handler?.Invoke(null, serverPermissions == null ? null : new List<string>(serverPermissions));
        else
            handler?.Invoke("no session", null);
    }

    public void getMe(Action<string, FacebookMeResult> handler)
    {
        if (!FacebookAndroid.isSessionValid())
            handler?.Invoke("no session", null);
        else if (me == null)
            handler?.Invoke("404 me", null);
        else
            handler?.Invoke(null, me);
    }
}

/*
 * No-op FBSystem that FBManager installs when Facebook is disabled. Its operations return false
 * without calling the completion action, sessions never count as valid, and permissions come back
 * as an empty array. The server checks keep the base bodies, which do nothing and never call back.
 */
using UnityEngine;
using System.Collections.Generic;


public class DummyFB : FBSystem
{
    public DummyFB()
    {
    }


    public override void Init()
    {
    }


    public override bool IsSessionValid()
    {
        return false;
    }


    /// <summary>
    /// An empty array rather than the base's null, so callers can iterate the result without a
    /// check.
    /// </summary>
    public override string[] GetSessionPermissions()
    {
        return new string[0];
    }


    public override bool LogIn(System.Action<bool, string> onCompletionAction)
    {
        return false;
    }


    public override bool AuthorisePublishing(string[] permissions, System.Action<bool, string> onCompletionAction)
    {
        return false;
    }


    public override bool LogOut()
    {
        return false;
    }


    public override bool GraphRequest(string request, FB.RequestType requestType, Dictionary<string, object> parameters, System.Action<bool, string, object> onCompletionAction)
    {
        return false;
    }


    public override bool Post(FB.PostParams postParams, System.Action<bool, string, FB.Post> onCompletionAction)
    {
        return false;
    }


    public override bool ShowDialog(string dialog, Dictionary<string, string> parameters, System.Action<bool, string> onCompletionAction)
    {
        return false;
    }
}

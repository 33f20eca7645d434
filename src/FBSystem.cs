/*
 * Abstract Facebook back end whose public virtuals do nothing or return false until overridden.
 * Subclasses bracket each asynchronous operation with the protected BEGIN and END helpers. BEGIN
 * stores the caller's action in a per-operation field and marks the operation in progress. END
 * invokes that action, then clears the mark, and the static onOperationBegan and onOperationEnded
 * hooks fire around both steps. The in-progress table is static and rebuilt by each instance's
 * Awake, so IsOperationInProgress reads shared state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public abstract class FBSystem : MonoBehaviour
{
    public enum Operation
    {
        LogIn = 0,
        AuthorisePublishing,
        GraphRequest,
        Post,
        ShowDialog
    }


    /// <summary>
    /// Static, so listeners hear operations from any instance; both hooks run while the operation
    /// is still marked in progress.
    /// </summary>
    public static Action<Operation> onOperationBegan;
    public static Action<Operation> onOperationEnded;


    /// <summary>
    /// Throws before any Awake has run because the table is still null; afterwards every Operation
    /// has an entry.
    /// </summary>
    public static bool IsOperationInProgress(Operation op)
    {
        return _operations[op];
    }


    /// <summary>
    /// Assigned by FBManager after adding the component; CommonFB and DeviceFB read babysitter from
    /// it to skip the session check.
    /// </summary>
    public FBManager.Settings settings
    {
        get;
        set;
    }


    protected virtual void Awake()
    {
        // Adds one false entry per enum value, five in all; a later instance's Awake replaces the
        // table and resets every flag.
        var values = Enum.GetValues(typeof(Operation));
        _operations = new Dictionary<Operation, bool>(values.Length);
        foreach (Operation value in values)
        {
            _operations.Add(value, false);
        }
    }


    protected virtual void OnDestroy()
    {
    }


    public virtual void Init()
    {
    }


    public virtual bool IsSessionValid()
    {
        return false;
    }


    /// <summary>
    /// Returns null here, whereas DeviceFB and DummyFB return an empty array instead.
    /// </summary>
    public virtual string[] GetSessionPermissions()
    {
        return null;
    }


    public virtual bool LogIn(Action<bool, string> onCompletionAction)
    {
        return false;
    }


    public virtual bool AuthorisePublishing(string[] permissions, Action<bool, string> onCompletionAction)
    {
        return false;
    }


    public virtual bool LogOut()
    {
        return false;
    }


    public virtual bool GraphRequest(string request, FB.RequestType requestType, Dictionary<string, object> parameters, Action<bool, string, object> onCompletionAction)
    {
        return false;
    }


    public virtual bool Post(FB.PostParams postParams, Action<bool, string, FB.Post> onCompletionAction)
    {
        return false;
    }


    public virtual bool ShowDialog(string dialog, Dictionary<string, string> parameters, Action<bool, string> onCompletionAction)
    {
        return false;
    }


    public virtual void CheckSessionValidityOnServer(Action<bool> onCompletionAction)
    {
    }


    public virtual void GetSessionPermissionsOnServer(Action<string, List<string>> onCompletionAction)
    {
    }


    protected void INIT()
    {
    }


    /// <summary>
    /// Raised by ON_LOGGED_IN after LOG_IN_END on both login outcomes.
    /// </summary>
    public Action<bool> onLoggedIn = null;

    protected void ON_LOGGED_IN(bool isLoggedIn)
    {
        if (onLoggedIn != null)
            onLoggedIn(isLoggedIn);
    }

    /// <summary>
    /// Only one login callback is kept, so a second LogIn before the first ends replaces it and the
    /// first is never called.
    /// </summary>
    protected void LOG_IN_BEGIN(Action<bool, string> action)
    {
        OnOperationBegan(Operation.LogIn);
        _logInAction = action;
    }


    protected void LOG_IN_END(bool success, string s)
    {
        if (_logInAction != null)
            _logInAction(success, s);
        OnOperationEnded(Operation.LogIn);
    }


    protected void AUTHORISE_PUBLISHING_BEGIN(string[] permissions, Action<bool, string> action)
    {
        var permissionsAsString = string.Empty;

        foreach (var perms in permissions)
        {
            permissionsAsString += string.Format("\"{0}\" ", perms);
        }

        OnOperationBegan(Operation.AuthorisePublishing);
        _authorisePublishingAction = action;
    }


    /// <summary>
    /// The action runs before the operation is marked ended, so it still sees AuthorisePublishing
    /// as in progress.
    /// </summary>
    protected void AUTHORISE_PUBLISHING_END(bool success, string s)
    {
        if (_authorisePublishingAction != null)
            _authorisePublishingAction(success, s);
        OnOperationEnded(Operation.AuthorisePublishing);
    }


    protected void LOG_OUT()
    {
    }


    protected void GRAPH_REQUEST_BEGIN(string request, FB.RequestType requestType, Dictionary<string, object> parameters, Action<bool, string, object> action)
    {
        var paramsAsString = string.Empty;

        if (parameters != null)
        {
            foreach (var p in parameters)
            {
                paramsAsString += string.Format("(\"{0}\"->\"{1}\") ", p.Key, p.Value);
            }
        }

        OnOperationBegan(Operation.GraphRequest);
        _graphRequestAction = action;
    }


    protected void GRAPH_REQUEST_END(bool success, string s, object o)
    {
        if (_graphRequestAction != null)
            _graphRequestAction(success, s, o);
        OnOperationEnded(Operation.GraphRequest);
    }


    protected void POST_BEGIN(FB.PostParams postParams, Action<bool, string, FB.Post> action)
    {
        OnOperationBegan(Operation.Post);
        _postAction = action;
    }


    protected void POST_END(bool success, string s, FB.Post post)
    {
        if (_postAction != null)
            _postAction(success, s, post);
        OnOperationEnded(Operation.Post);
    }


    protected void SHOW_DIALOG_BEGIN(string dialog, Dictionary<string, string> parameters, Action<bool, string> action)
    {
        var paramsAsString = string.Empty;

        if (parameters != null)
        {
            foreach (KeyValuePair<string, string> p in parameters)
            {
                paramsAsString += string.Format("(\"{0}\"->\"{1}\") ", p.Key, p.Value);
            }
        }
        
        OnOperationBegan(Operation.ShowDialog);
        _showDialogAction = action;
    }


    protected void SHOW_DIALOG_END(bool success, string s)
    {
        if (_showDialogAction != null)
            _showDialogAction(success, s);
        
        OnOperationEnded(Operation.ShowDialog);
    }


    protected void CHECK_SESSION_VALIDITY_ON_SERVER_BEGIN()
    {
    }


    /// <summary>
    /// onCompletionAction is invoked directly, so callers must pass one.
    /// </summary>
    protected void CHECK_SESSION_VALIDITY_ON_SERVER_END(bool b, System.Action<bool> onCompletionAction)
    {
        onCompletionAction(b);
    }


    protected void GET_SESSION_PERMISSIONS_ON_SERVER_BEGIN()
    {
    }


    /// <summary>
    /// The list, which may be null, reaches the callback unchanged along with the error string.
    /// </summary>
    protected void GET_SESSION_PERMISSIONS_ON_SERVER_END(string s, List<string> list, System.Action<string, List<string>> onCompletionAction)
    {
        if (list == null)
        {
        }
        else
        {
            foreach (var str in list)
            {
            }
        }
        onCompletionAction(s, list);
    }


    /// <summary>
    /// The flag is set before listeners are notified, so a listener that queries
    /// IsOperationInProgress gets true.
    /// </summary>
    private void OnOperationBegan(Operation operation)
    {
        _operations[operation] = true;
        if (onOperationBegan != null)
            onOperationBegan(operation);
    }


    /// <summary>
    /// Listeners are notified before the flag is cleared, matching the END helpers that call the
    /// user action first.
    /// </summary>
    private void OnOperationEnded(Operation operation)
    {
        if (onOperationEnded != null)
            onOperationEnded(operation);
        _operations[operation] = false;
    }


    private Action<bool, string> _logInAction = null;
    private Action<bool, string> _authorisePublishingAction = null;
    private Action<bool, string, object> _graphRequestAction = null;
    private Action<bool, string, FB.Post> _postAction = null;
    private Action<bool, string> _showDialogAction = null;

    /// <summary>
    /// Null until the first Awake; static and shared by every FBSystem.
    /// </summary>
    private static Dictionary<Operation, bool> _operations = null;
}

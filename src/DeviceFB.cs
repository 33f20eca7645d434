/*
 * Drives the FacebookAndroid plugin for login, publish reauthorisation, logout and native dialogs.
 * Each event-driven operation attaches a success lambda and a failure lambda to FacebookManager's
 * static events. The two share a done action that removes both, so whichever fires first detaches
 * the pair before reporting through the END helper. LogIn refuses when a session is already valid,
 * while publishing and logout require one.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Prime31;


public abstract class DeviceFB : CommonFB
{
    protected DeviceFB()
    {
    }


    /// <summary>
    /// Runs the base INIT, then initialises the plugin.
    /// </summary>
    public override void Init()
    {
        INIT();
        FacebookAndroid.init(true);
    }


    public override bool IsSessionValid()
    {
        return FacebookAndroid.isSessionValid();
    }


    /// <summary>
    /// A null plugin list becomes an empty array, and entries that are not strings become null
    /// through the as cast.
    /// </summary>
    public override string[] GetSessionPermissions()
    {
        var list = FacebookAndroid.getSessionPermissions();

        return list == null ? new string[0] : list.Select(e => e as string).ToArray();
    }


    public override bool LogIn(Action<bool, string> onCompletionAction)
    {
        if (this.IsSessionValid())
        {
            return false;
        }

        LOG_IN_BEGIN(onCompletionAction);

        // Declared null first so both lambdas can capture it; it is assigned before the events are
        // attached, so it is set whenever they run.
        Action done = null;

        // done runs before LOG_IN_END, so the handlers are gone when the caller is notified; on
        // success the reported string is the access token, and onLoggedIn is raised after the
        // operation ends.
        Action onSessionOpenedEvent = () =>
        {
            done();
            LOG_IN_END(true, FacebookAndroid.getAccessToken());
            ON_LOGGED_IN(true);
        };

        Action<P31Error> onLoginFailedEvent = (error) =>
        {
            done();
            LOG_IN_END(false, error.ToString());
            ON_LOGGED_IN(false);
        };

        done = () =>
        {
            FacebookManager.sessionOpenedEvent -= onSessionOpenedEvent;
            FacebookManager.loginFailedEvent -= onLoginFailedEvent;
        };

        FacebookManager.sessionOpenedEvent += onSessionOpenedEvent;
        FacebookManager.loginFailedEvent += onLoginFailedEvent;

        // True means login was started; false above means a session already existed and the
        // callback is never called.
        FacebookAndroid.login();
        return true;
    }


    public override bool AuthorisePublishing(string[] permissions, Action<bool, string> onCompletionAction)
    {
        if (this.IsSessionValid())
        {
            AUTHORISE_PUBLISHING_BEGIN(permissions, onCompletionAction);

            Action done = null;

            Action onReauthorizationSucceededEvent = () =>
            {
                done();
                AUTHORISE_PUBLISHING_END(true, FacebookAndroid.getAccessToken());
            };

            Action<P31Error> onReauthorizationFailedEvent = (error) =>
            {
                done();
                AUTHORISE_PUBLISHING_END(false, error.ToString());
            };

            done = () =>
            {
                FacebookManager.reauthorizationSucceededEvent -= onReauthorizationSucceededEvent;
                FacebookManager.reauthorizationFailedEvent -= onReauthorizationFailedEvent;
            };

            FacebookManager.reauthorizationSucceededEvent += onReauthorizationSucceededEvent;
            FacebookManager.reauthorizationFailedEvent += onReauthorizationFailedEvent;

            // Publish permissions are requested with the Friends default audience.
            var defaultAudience = FacebookSessionDefaultAudience.Friends;
            FacebookAndroid.reauthorizeWithPublishPermissions(permissions, defaultAudience);

            return true;
        }
        return false;
    }


    /// <summary>
    /// The plugin logout is only called when a session is valid; otherwise false is returned.
    /// </summary>
    public override bool LogOut()
    {
        if (this.IsSessionValid())
        {
            LOG_OUT();
            FacebookAndroid.logout();
            return true;
        }
        return false;
    }


    /// <summary>
    /// Same guard as CommonFB; on success the reported string is the URL the dialog completed with.
    /// </summary>
    public override bool ShowDialog(string dialog, Dictionary<string, string> parameters, Action<bool, string> onCompletionAction)
    {
        var result = settings.babysitter || this.IsSessionValid();
        if (result)
        {
            SHOW_DIALOG_BEGIN(dialog, parameters, onCompletionAction);

            Action done = null;

            Action<string> onDialogCompletedWithUrlEvent = (s) =>
            {
                done();
                SHOW_DIALOG_END(true, s);
            };

            Action<P31Error> onDialogFailedEvent = (error) =>
            {
                done();
                SHOW_DIALOG_END(false, error.ToString());
            };

            done = () =>
            {
                FacebookManager.dialogCompletedWithUrlEvent -= onDialogCompletedWithUrlEvent;
                FacebookManager.dialogFailedEvent -= onDialogFailedEvent;
            };

            FacebookManager.dialogCompletedWithUrlEvent += onDialogCompletedWithUrlEvent;
            FacebookManager.dialogFailedEvent += onDialogFailedEvent;

            FacebookAndroid.showDialog(dialog, parameters);
            return true;
        }
        return false;
    }
}

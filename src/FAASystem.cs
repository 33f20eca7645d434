/*
 * Base MonoBehaviour for ads and analytics back ends whose public virtuals are empty or return
 * false until a subclass overrides them. The protected helpers hold state for subclasses: INIT
 * stores the ad configuration and analytics flag. The FETCH_AD and SHOW_FULLSCREEN_AD BEGIN and
 * END pairs store the caller's callback and invoke it at END. One fetch callback and one
 * fullscreen callback are held at a time, so a new BEGIN replaces the previous one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;


public abstract class FAASystem : MonoBehaviour
{
    protected FAA.Ads _ads;
    /// <summary>
    /// Starts as true until INIT stores the caller's choice.
    /// </summary>
    protected bool _analytics = true;

    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void Init(string key, FAA.Ads ads, bool analytics)
    {
    }

    public virtual void SetUserInfo(string id, Nullable<int> age, string gender)
    {
    }

    public virtual void LogEvent(string eventName, FAA.EventParameters parameters, bool isTimed)
    {
    }

    public virtual void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
    }

    public virtual void EndTimedEvent(string eventName)
    {
    }

    /// <summary>
    /// False means no ad request was started and the callback will not run.
    /// </summary>
    public virtual bool FetchAd(string space, FAA.AdType type, Action<bool, string> onCompletionAction)
    {
        return false;
    }

    public virtual bool ShowBannerAd(string space, FAA.AdType type)
    {
        return false;
    }

    public virtual bool ShowFullscreenAd(string space, Action<bool, string> onCompletionAction, bool isReward = false)
    {
        return false;
    }

    public virtual bool RemoveAd(string space)
    {
        return false;
    }

    protected void INIT(string key, FAA.Ads ads, bool analytics)
    {

        _ads = ads;
        _analytics = analytics;
    }

    protected void SET_USER_INFO(string id, Nullable<int> age, string gender)
    {

    }

    protected void LOG_EVENT(string eventName, FAA.EventParameters parameters, bool isTimed)
    {
    }

    protected void LOG_EVENT(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
    }

    protected void END_TIMED_EVENT(string eventName)
    {
    }

    protected void FETCH_AD_BEGIN(string space, FAA.AdType type, Action<bool, string> action)
    {
        _fetchAction = action;
    }

    /// <summary>
    /// Calls the stored callback if there is one; it is not cleared afterwards, so a second END
    /// calls it again.
    /// </summary>
    protected void FETCH_AD_END(bool success, string s)
    {
        if (_fetchAction != null)
            _fetchAction(success, s);        
    }

    protected void SHOW_BANNER_AD(string space, FAA.AdType type)
    {
    }

    protected void SHOW_FULLSCREEN_AD_BEGIN(string space, Action<bool, string> action, bool isReward)
    {
        _showAction = action;
    }

    protected void SHOW_FULLSCREEN_AD_END(bool success, string s)
    {
        if (_showAction != null)
            _showAction(success, s);
    }

    protected void REMOVE_AD(string space)
    {

    }


    private Action<bool, string> _fetchAction = null;
    private Action<bool, string> _showAction = null;
}

using System;
using UnityEngine;

/// <summary>
/// Base for the Twitter back ends. Every call returns false ("not started") unless a platform
/// overrides it; each operation keeps the latest callback.
/// </summary>
public abstract class TWSystem : MonoBehaviour
{
	private Action<bool, string> _logInAction;
	private Action<bool, string> _postAction;

	protected virtual void Awake()
	{
	}

	public virtual void Init(string consumerKey, string consumerSecret)
	{
	}

	public virtual bool IsLoggedIn()
	{
		return false;
	}

	public virtual bool LogIn(Action<bool, string> onCompletionAction)
	{
		return false;
	}

	public virtual bool Post(string message, Action<bool, string> onCompletionAction)
	{
		return false;
	}

	protected void INIT(string consumerKey, string consumerSecret)
	{
	}

	protected void LOG_IN_BEGIN(Action<bool, string> action)
	{
		_logInAction = action;
	}

	protected void LOG_IN_END(bool success, string s)
	{
		if (_logInAction != null)
		{
			_logInAction(success, s);
		}
	}

	protected void POST_BEGIN(string message, Action<bool, string> action)
	{
		_postAction = action;
	}

	protected void POST_END(bool success, string s)
	{
		if (_postAction != null)
		{
			_postAction(success, s);
		}
	}
}

#if UNITY_ANDROID
using System;

public class AndroidTW : TWSystem
{
	public AndroidTW()
	{
	}

	public override void Init(string consumerKey, string consumerSecret)
	{
		INIT(consumerKey, consumerSecret);
		TwitterAndroid.init(consumerKey, consumerSecret);
	}

	public override bool IsLoggedIn()
	{
		return TwitterAndroid.isLoggedIn();
	}

	/// <summary>
	/// Returns false without calling back when already logged in.
	/// </summary>
	public override bool LogIn(Action<bool, string> onCompletionAction)
	{
		if (IsLoggedIn())
		{
			return false;
		}
		LOG_IN_BEGIN(onCompletionAction);
		Action done = null;
		Action<string> onSucceeded = (s) =>
		{
			done();
			LOG_IN_END(true, s);
		};
		Action<string> onFailed = (s) =>
		{
			done();
			LOG_IN_END(false, s);
		};
		done = () =>
		{
			TwitterAndroidManager.loginSucceededEvent -= onSucceeded;
			TwitterAndroidManager.loginFailedEvent -= onFailed;
		};
		TwitterAndroidManager.loginSucceededEvent += onSucceeded;
		TwitterAndroidManager.loginFailedEvent += onFailed;
		TwitterAndroid.showLoginDialog();
		return true;
	}

	public override bool Post(string message, Action<bool, string> onCompletionAction)
	{
		POST_BEGIN(message, onCompletionAction);
		Action done = null;
		Action onSucceeded = () =>
		{
			done();
			POST_END(true, string.Empty);
		};
		Action<string> onFailed = (s) =>
		{
			done();
			POST_END(false, s);
		};
		done = () =>
		{
			TwitterAndroidManager.requestSucceededEvent -= onSucceeded;
			TwitterAndroidManager.requestFailedEvent -= onFailed;
		};
		TwitterAndroidManager.requestSucceededEvent += onSucceeded;
		TwitterAndroidManager.requestFailedEvent += onFailed;
		TwitterAndroid.postStatusUpdate(message);
		return true;
	}
}
#endif // UNITY_ANDROID

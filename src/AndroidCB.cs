using UnityEngine;
#if UNITY_ANDROID
public class AndroidCB : CommonCB
{
	public AndroidCB()
	{
	}

	public override void Init (string appId, string appSignature)
	{
		INIT (appId, appSignature);
		ChartboostAndroid.init (appId, appSignature, true);
	}

	public override bool ShowInterstitial (string id, System.Action<CB.FinishType, string> onCompletionAction)
	{
		if (IsInterstitialCached (id))
		{
			SHOW_INTERSTITIAL_BEGIN (id, onCompletionAction);
			System.Action done = null;
			System.Action<string> onFinished = (s) =>
			{
				if (s == "dismiss")
				{
					// NOTE: "dimiss" is sent up by both "close ad" and "tap ad" buttons
				}
				else if (s == "close")
				{
					done ();
					SHOW_INTERSTITIAL_END (CB.FinishType.Close, id);
				}
				else if (s == "click")
				{
					done ();
					SHOW_INTERSTITIAL_END (CB.FinishType.Click, id);
				}
			};
			done = () =>
			{
				ChartboostAndroidManager.didFinishInterstitialEvent -= onFinished;
			};
			ChartboostAndroidManager.didFinishInterstitialEvent += onFinished;
			ChartboostAndroid.showInterstitial (id);
			return true;
		}

		return false;
	}

	public override void ShowMoreApps (System.Action<CB.FinishType> onCompletionAction)
	{
		SHOW_MORE_APPS_BEGIN (onCompletionAction);
		System.Action done = null;
		System.Action<string> onFinished = (s) =>
		{
			if (s == "dismiss")
			{
				// NOTE: "dimiss" is sent up by both "close ad" and "tap ad" buttons
			}
			else if (s == "close")
			{
				// NOTE: this doesn't seem to get called
			}
			else if (s == "click")
			{
				done ();
				SHOW_MORE_APPS_END (CB.FinishType.Click);
			}
		};
		System.Action onClosed = () =>
		{
			done ();
			SHOW_MORE_APPS_END (CB.FinishType.Close);
		};
		done = () =>
		{
			ChartboostAndroidManager.didFinishMoreAppsEvent -= onFinished;
			ChartboostAndroidManager.didCloseMoreAppsEvent -= onClosed;
		};
		ChartboostAndroidManager.didFinishMoreAppsEvent += onFinished;
		ChartboostAndroidManager.didCloseMoreAppsEvent += onClosed;
		ChartboostAndroid.showMoreApps ();
	}
}
#endif // UNITY_ANDROID

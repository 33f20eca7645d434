#if UNITY_ANDROID
using System;

public class AndroidVGL : VGLSystem
{
	public AndroidVGL()
	{
	}

	public override void Init(string appId)
	{
		INIT(appId);
		VungleAndroid.init(appId);
	}

	public override bool IsAdAvailable()
	{
		return VungleAndroid.isVideoAvailable();
	}

	public override bool ShowAd(VGL.AdType type)
	{
		SHOW_AD_BEGIN(type);
		Action<int> onEnd = null;
		onEnd = (percentage) =>
		{
			VungleAndroidManager.onAdEndEvent -= onEnd;
			SHOW_AD_END(percentage);
		};
		VungleAndroidManager.onAdEndEvent += onEnd;
		VungleAndroid.displayAdvert(type == VGL.AdType.Incentivised);
		return true;
	}
}
#endif // UNITY_ANDROID

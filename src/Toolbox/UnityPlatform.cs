namespace Toolbox
{
	public static class UnityPlatform
	{
		public enum Id
		{
			Unknown,
			UNITY_IPHONE,
			UNITY_ANDROID,
			UNITY_WP8,
			UNITY_STANDALONE_OSX,
			UNITY_STANDALONE_WIN,
		}

		public static Id id
		{
			get
			{
#if UNITY_IPHONE
				return Id.UNITY_IPHONE;
#elif UNITY_ANDROID
				return Id.UNITY_ANDROID;
#elif UNITY_WP8
				return Id.UNITY_WP8;
#elif UNITY_STANDALONE_OSX
				return Id.UNITY_STANDALONE_OSX;
#elif UNITY_STANDALONE_WIN
				return Id.UNITY_STANDALONE_WIN;
#else
				return Id.Unknown;
#endif
			}
		}
	}
}

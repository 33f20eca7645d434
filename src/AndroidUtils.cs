/// <summary>
/// This build is for the Amazon store.
/// </summary>
public static class AndroidUtils
{
	public static bool isAmazonBuild { get { return true; } }

	/// <summary>
	/// The app's version, e.g. "1.0.0".
	/// </summary>
	public static string version { get { return typeof(AndroidUtils).Assembly.GetName().Version.ToString(3); } }
}

/// <summary>
/// A live build defines LIVE; any other build is a test build.
/// </summary>
public static class LiveOrTest
{
#if LIVE
	public static bool isLive { get { return true; } }
#else
	public static bool isLive { get { return false; } }
#endif

	public static bool isTest { get { return !isLive; } }
}

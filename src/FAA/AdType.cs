/*
 * Where an ad appears: full screen, or as a top or bottom banner.
 */
namespace FAA
{
	public enum AdType
	{
		Fullscreen,
		BannerTop,
		BannerBottom,
	}
}

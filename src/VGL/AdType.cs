/*
 * The kind of ad requested through VGLSystem.ShowAd: Normal or Incentivised.
 */
namespace VGL
{
	public enum AdType
	{
		Normal,
		Incentivised,
	}
}

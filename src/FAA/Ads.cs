/*
 * The ad provider choices: no provider, or Flurry.
 */
namespace FAA
{
	public enum Ads
	{
		None,
		Flurry,
	}
}

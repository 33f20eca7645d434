/// <summary>
/// A social gaming system that adds and overrides nothing, keeping the base class's behaviour.
/// </summary>
public class DummySocialGaming : SocialGamingSystem
{
	public DummySocialGaming()
	{
	}
}

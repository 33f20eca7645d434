/// <summary>
/// A TWSystem subclass that adds and overrides nothing, keeping the base class's behaviour.
/// </summary>
public class DummyTW : TWSystem
{
	public DummyTW()
	{
	}
}

/// <summary>
/// A VGLSystem subclass that adds and overrides nothing, keeping the base class's behaviour.
/// </summary>
public class DummyVGL : VGLSystem
{
	public DummyVGL()
	{
	}
}

/// <summary>
/// A pooled scenery object; id matches props to the ones a placeholder allows.
/// </summary>
public class Prop : MyMonoBehaviour
{
	public class Pooled
	{
		public bool isInPool;
	}

	public int id;
	public Pooled pooled = new Pooled();

	public bool isInPool { get { return pooled.isInPool; } }

	public virtual void PrepareForUse()
	{
	}

	public virtual void Step(float deltaTime)
	{
	}

	public virtual void Finished()
	{
	}
}

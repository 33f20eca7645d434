/// <summary>
/// One row of the boosts list; the list stacks rows by their heights.
/// </summary>
public class BoostsTabElement : MyMonoBehaviour
{
	public float height = 100f;

	public virtual float GetHeight()
	{
		return height;
	}
}

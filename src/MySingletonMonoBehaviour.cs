/// <summary>
/// A component reachable through the last instance that ran Awake.
/// </summary>
public class MySingletonMonoBehaviour<T> : MyMonoBehaviour where T : MySingletonMonoBehaviour<T>
{
	private static T _instance;

	public static T instance { get { return _instance; } }

	protected override void Awake()
	{
		base.Awake();

		_instance = (T)this;
	}
}

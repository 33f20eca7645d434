/// <summary>
/// Keeps a static handle to this object and its CarGfx, set in Awake.
/// </summary>
public class StigCar : MyMonoBehaviour
{
	private static StigCar _instance;
	public static StigCar instance { get { return _instance; } }

	public CarGfx carGfx;

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
	}
}

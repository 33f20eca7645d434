using UnityEngine;

/// <summary>
/// One hint at a time, with an arrow pointing at a nav button (k of n across the screen) or at the
/// garage mode button. An auto-hiding hint goes on the next touch.
/// </summary>
public class HintBar : MyMonoBehaviour
{
	public enum ArrowLocation
	{
		None,
		Location1of4,
		Location2of4,
		Location3of4,
		Location4of4,
		Location1of3,
		Location2of3,
		Location3of3,
		LocationGarageMode,
	}

	private static HintBar _instance;
	public static HintBar instance { get { return _instance; } }

	public GameObject root;
	public SpriteMeshGlyphExt text;
	public Transform arrow;
	public float garageModeArrowX;

	private bool _autoHide;
	private float _shownTime;

	public bool isActive { get; private set; }

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
		root.SetActive(false);
	}

	public void Show(string message, bool autoHide, ArrowLocation location)
	{
		isActive = true;
		_autoHide = autoHide;
		_shownTime = Time.realtimeSinceStartup;
		root.SetActive(true);
		UIHelper.SetText(text, message);
		arrow.gameObject.SetActive(location != ArrowLocation.None);
		arrow.SetLocalPositionX(GetArrowX(location));
	}

	public void Hide()
	{
		isActive = false;
		root.SetActive(false);
	}

	void Update()
	{
		if (isActive && _autoHide && MyInput.instance.timeSinceLastTouch < Time.realtimeSinceStartup - _shownTime)
		{
			Hide();
		}
	}

	private float GetArrowX(ArrowLocation location)
	{
		if (location == ArrowLocation.LocationGarageMode)
		{
			return garageModeArrowX;
		}
		if (location == ArrowLocation.None)
		{
			return 0f;
		}
		int n = location <= ArrowLocation.Location4of4 ? 4 : 3;
		int k = location <= ArrowLocation.Location4of4 ? location - ArrowLocation.Location1of4 + 1 : location - ArrowLocation.Location1of3 + 1;
		// The UI is 2048 units tall, so it is 2048 times the aspect wide.
		float width = 2048f * Screen.width / Screen.height;
		return ((k - 0.5f) / n - 0.5f) * width;
	}
}

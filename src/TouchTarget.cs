using UnityEngine;

/// <summary>
/// Base of everything MyInput hands touches to: a rectangle of size world units centred on the
/// object, seen through its camera (this one if set, else the nearest camera above it, else the
/// main camera).
/// </summary>
public abstract class TouchTarget : MyMonoBehaviour
{
	public InputLayer layer = InputLayer.UI;
	public new Camera camera;
	public Vector2 size;

	public virtual bool canTouch { get { return true; } }

	protected virtual void OnEnable()
	{
		MyInput.AddTarget(this);
	}

	protected virtual void OnDisable()
	{
		MyInput.RemoveTarget(this);
	}

	protected virtual Vector2 GetSize()
	{
		return size;
	}

	public Camera GetCamera()
	{
		if (camera != null)
		{
			return camera;
		}
		for (Transform t = theTransform; t != null; t = t.parent)
		{
			Camera c = t.GetComponent<Camera>();
			if (c != null)
			{
				return c;
			}
		}
		return Camera.main;
	}

	public bool Contains(Vector2 screenPosition)
	{
		Camera c = GetCamera();
		if (c == null)
		{
			return false;
		}
		Vector3 p = c.ScreenToWorldPoint(screenPosition);
		Vector3 centre = theTransform.position;
		Vector3 scale = theTransform.lossyScale;
		Vector2 s = GetSize();
		return Mathf.Abs(p.x - centre.x) <= Mathf.Abs(s.x * scale.x) / 2f && Mathf.Abs(p.y - centre.y) <= Mathf.Abs(s.y * scale.y) / 2f;
	}

	public abstract void TouchBegan(MyTouch touch);

	public virtual void TouchMoved(MyTouch touch)
	{
	}

	/// <summary>
	/// over: the touch ended inside the target; fire: events may be raised.
	/// </summary>
	public abstract void TouchEnded(MyTouch touch, bool over, bool fire);
}

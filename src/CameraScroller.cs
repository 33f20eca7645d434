using System;
using UnityEngine;

/// <summary>
/// Drags its camera's local y between min and max. A touch counts as a drag once it has moved 10
/// pixels; onTouchMoving fires on each moved frame of a drag and onTouchFinished when it ends.
/// </summary>
public class CameraScroller : TouchTarget
{
	private const float DragThreshold = 10f;

	public float min;
	public float max;
	public Action onTouchMoving;
	public Action onTouchFinished;

	private MyTouch _touch;
	private bool _dragging;

	public override void TouchBegan(MyTouch touch)
	{
		if (_touch == null)
		{
			_touch = touch;
			_dragging = false;
		}
	}

	public override void TouchMoved(MyTouch touch)
	{
		if (touch != _touch || (!_dragging && (touch.position - touch.startPosition).magnitude < DragThreshold))
		{
			return;
		}
		_dragging = true;
		Camera c = GetCamera();
		Vector3 p = c.transform.localPosition;
		// The content follows the finger; min is applied first, so max wins when they cross.
		p.y -= touch.deltaPosition.y * c.orthographicSize * 2f / Screen.height;
		p.y = Mathf.Min(Mathf.Max(p.y, min), max);
		c.transform.localPosition = p;
		if (onTouchMoving != null)
		{
			onTouchMoving();
		}
	}

	public override void TouchEnded(MyTouch touch, bool over, bool fire)
	{
		if (touch != _touch)
		{
			return;
		}
		_touch = null;
		if (_dragging && fire && onTouchFinished != null)
		{
			onTouchFinished();
		}
		_dragging = false;
	}
}

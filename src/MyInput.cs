using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the engine's touches each frame and hands each new touch to the topmost button or touch
/// box under it, and to every camera scroller under it, on the top input layer.
/// </summary>
public class MyInput : MonoBehaviour
{
	private static MyInput _instance;
	public static MyInput instance { get { return _instance; } }

	private static readonly List<TouchTarget> _targets = new List<TouchTarget>();

	private readonly List<InputLayer> _layers = new List<InputLayer>();
	private readonly Dictionary<int, MyTouch> _touches = new Dictionary<int, MyTouch>();
	private float _lastTouchTime;

	/// <summary>
	/// While true no touch reaches any target.
	/// </summary>
	public bool inputDisabled { get; set; }

	/// <summary>
	/// Real seconds since the last touch of any kind, so it runs while time is frozen.
	/// </summary>
	public float timeSinceLastTouch { get { return Time.realtimeSinceStartup - _lastTouchTime; } }

	public InputLayer topLayer { get { return _layers.Count > 0 ? _layers[_layers.Count - 1] : InputLayer.None; } }

	public static void AddTarget(TouchTarget target)
	{
		_targets.Add(target);
	}

	public static void RemoveTarget(TouchTarget target)
	{
		_targets.Remove(target);
	}

	void Awake()
	{
		_instance = this;
		_lastTouchTime = Time.realtimeSinceStartup;
	}

	public void PushInputLayer(InputLayer layer)
	{
		_layers.Add(layer);
	}

	public InputLayer PopInputLayer()
	{
		InputLayer top = topLayer;
		if (_layers.Count > 0)
		{
			_layers.RemoveAt(_layers.Count - 1);
		}
		return top;
	}

	void Update()
	{
		foreach (Touch t in Input.touches)
		{
			_lastTouchTime = Time.realtimeSinceStartup;
			MyTouch touch;
			if (t.phase == TouchPhase.Began || !_touches.TryGetValue(t.fingerId, out touch))
			{
				touch = new MyTouch();
				touch.fingerId = t.fingerId;
				touch.startPosition = t.position;
				touch.position = t.position;
				_touches[t.fingerId] = touch;
				Begin(touch);
				continue;
			}
			touch.deltaPosition = t.position - touch.position;
			touch.position = t.position;
			foreach (TouchTarget target in touch.targets.ToArray())
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					target.TouchEnded(touch, t.phase == TouchPhase.Ended && target.Contains(touch.position), IsLive(target));
				}
				else if (IsLive(target))
				{
					target.TouchMoved(touch);
				}
			}
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				_touches.Remove(t.fingerId);
			}
		}
	}

	private bool IsLive(TouchTarget target)
	{
		return !inputDisabled && target != null && target.enabled && target.gameObject.activeInHierarchy && target.canTouch
			&& (target.layer == topLayer || target.layer == InputLayer.DevMenu);
	}

	private void Begin(MyTouch touch)
	{
		_targets.RemoveAll(target => target == null);
		TouchTarget top = null;
		foreach (TouchTarget target in _targets)
		{
			if (!IsLive(target) || !target.Contains(touch.position))
			{
				continue;
			}
			if (target is CameraScroller)
			{
				touch.targets.Add(target);
			}
			else if (top == null || target.theTransform.position.z <= top.theTransform.position.z)
			{
				top = target;
			}
		}
		if (top != null)
		{
			touch.targets.Insert(0, top);
		}
		foreach (TouchTarget target in touch.targets)
		{
			target.TouchBegan(touch);
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// Raises onTouchEnded when a touch that began on it ends on it, unless it is disabled, locked or
/// invisible. Its area is the first element of its sprite mesh.
/// </summary>
public class Button : TouchTarget
{
	public Action<Button, MyTouch> onTouchEnded;

	private bool _isDisabled;
	private bool _isVisible = true;
	private MyTouch _pressed;

	/// <summary>
	/// Disabling also drops a press already in progress.
	/// </summary>
	public bool isDisabled
	{
		get { return _isDisabled; }
		set
		{
			_isDisabled = value;
			if (value)
			{
				_pressed = null;
			}
		}
	}

	public bool isLocked { get; set; }

	/// <summary>
	/// Hides the sprites below it without deactivating the object.
	/// </summary>
	public bool isVisible
	{
		get { return _isVisible; }
		set
		{
			_isVisible = value;
			foreach (SpriteMeshAtlasExt ext in GetComponentsInChildren<SpriteMeshAtlasExt>(true))
			{
				ext.visible = value;
			}
			foreach (SpriteMeshGlyphExt ext in GetComponentsInChildren<SpriteMeshGlyphExt>(true))
			{
				ext.visible = value;
			}
		}
	}

	public override bool canTouch { get { return !_isDisabled && !isLocked && _isVisible; } }

	protected override Vector2 GetSize()
	{
		SpriteMesh mesh = GetComponent<SpriteMesh>();
		return mesh != null && mesh.elements.Length > 0 ? mesh.elements[0].size : size;
	}

	public override void TouchBegan(MyTouch touch)
	{
		_pressed = touch;
	}

	public override void TouchEnded(MyTouch touch, bool over, bool fire)
	{
		bool tap = _pressed == touch && over && fire;
		_pressed = null;
		if (tap)
		{
			OnTap(touch);
		}
	}

	protected virtual void OnTap(MyTouch touch)
	{
		if (onTouchEnded != null)
		{
			onTouchEnded(this, touch);
		}
	}
}

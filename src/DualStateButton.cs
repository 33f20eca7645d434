using System;

/// <summary>
/// An on/off toggle: a tap flips state, then raises onPressed. Setting state only repaints.
/// </summary>
public class DualStateButton : Button
{
	public Action onPressed;
	public SpriteMeshAtlasExt onSprite;
	public SpriteMeshAtlasExt offSprite;

	private bool _state;

	public bool state
	{
		get { return _state; }
		set
		{
			_state = value;
			if (onSprite != null)
			{
				onSprite.visible = value;
			}
			if (offSprite != null)
			{
				offSprite.visible = !value;
			}
		}
	}

	protected override void OnTap(MyTouch touch)
	{
		state = !state;
		base.OnTap(touch);
		if (onPressed != null)
		{
			onPressed();
		}
	}
}

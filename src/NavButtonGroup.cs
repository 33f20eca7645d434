using System;

/// <summary>
/// Collects the nav buttons below it and reports their taps.
/// </summary>
public class NavButtonGroup : MyMonoBehaviour
{
	public Action<NavButton> onButton;

	private NavButton[] _buttons;

	protected override void Awake()
	{
		base.Awake();

		_buttons = GetComponentsInChildren<NavButton>(true);
		foreach (NavButton button in _buttons)
		{
			button.onTouchEnded += OnButton;
		}
	}

	private void OnButton(Button button, MyTouch touch)
	{
		if (onButton != null)
		{
			onButton((NavButton)button);
		}
	}

	/// <summary>
	/// Null when no button has the id.
	/// </summary>
	public NavButton GetButton(UI.Id id)
	{
		return _buttons.FindFirstOrDefault(b => b.id == id);
	}

	/// <summary>
	/// Selects the button with the id, if any, and deselects the rest.
	/// </summary>
	public void SetSelectedButton(UI.Id id)
	{
		foreach (NavButton button in _buttons)
		{
			button.selected = button.id == id;
		}
	}
}

/// <summary>
/// Opens its target screen, or swaps to the tab with its id when it has none; Back goes back.
/// </summary>
public class NavButton : Button
{
	public UI.Id id;
	public UIScreen targetScreen;
	public NavButtonAlert alert;
	public SpriteMeshAtlasExt selectedIcon;

	private bool _selected;

	public bool selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			if (selectedIcon != null)
			{
				selectedIcon.visible = value;
			}
		}
	}
}

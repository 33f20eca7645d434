/// <summary>
/// MyInput's layer stack: only targets of the top layer get touches. DevMenu targets always do.
/// </summary>
public enum InputLayer
{
	None,
	UI,
	Popup,
	TextEntry,
	DevMenu,
}

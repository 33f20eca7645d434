/// <summary>
/// Button layouts a popup can show; promo messages use OneButton.
/// </summary>
public enum PopupButtonConfig
{
	OneButton,
	TwoButtons,
	GooglePlay,
}

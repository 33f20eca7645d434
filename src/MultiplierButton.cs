/// <summary>
/// Shows the current score multiplier, e.g. "x3".
/// </summary>
public class MultiplierButton : Button
{
	public SpriteMeshGlyphExt text;

	public void Refresh()
	{
		UIHelper.SetText(text, string.Format("x{0}", Multiplier.instance.GetCurrent()));
	}
}

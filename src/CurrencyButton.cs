/// <summary>
/// Shows the nut and spanner balances.
/// </summary>
public class CurrencyButton : Button
{
	public SpriteMeshGlyphExt nutsText;
	public SpriteMeshGlyphExt spannersText;

	public void Refresh()
	{
		UIHelper.SetText(nutsText, NumberHelper.Format(Currency.instance.nuts));
		UIHelper.SetText(spannersText, NumberHelper.Format(Currency.instance.spanners));
	}
}

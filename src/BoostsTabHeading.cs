/// <summary>
/// A boosts list heading whose title is set from its category when shown.
/// </summary>
public class BoostsTabHeading : BoostsTabElement
{
	public ConfigData_Shop_Category shopDataCategory;
	public SpriteMeshGlyphExt titleText;

	private void UITab_Message_Show()
	{
		UIHelper.SetText(titleText, Text.Get(shopDataCategory.title));
	}
}

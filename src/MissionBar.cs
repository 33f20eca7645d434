/// <summary>
/// One mission of the current set: its description, progress over several games, a tick when
/// done, and, where there is a skip button, the skip cost while it is open.
/// </summary>
public class MissionBar : MyMonoBehaviour
{
	public int index;
	public SpriteMeshGlyphExt desc1Text;
	public SpriteMeshGlyphExt desc2Text;
	public SpriteMeshGlyphExt progressText;
	public SpriteMeshAtlasExt tick;
	public Button skipButton;
	public SpriteMeshGlyphExt skipCostText;

	private void Paint()
	{
		MissionSet.Mission mission = Missions.instance.missionSet.missions[index];
		UIHelper.SetText(desc1Text, Text.Get(mission.desc1));
		UIHelper.SetText(desc2Text, string.IsNullOrEmpty(mission.desc2) ? string.Empty : Text.Get(mission.desc2));
		bool several = mission.gameCountRule == MissionGameCountRule.SeveralGames && !mission.completed;
		UIHelper.SetText(progressText, several ? string.Format("{0}/{1}", PersistentData.missions.progress[index], mission.numSingleGamesRequired) : string.Empty);
		tick.visible = mission.completed;
		if (skipButton != null)
		{
			skipButton.gameObject.SetActive(!mission.completed);
			UIHelper.SetText(skipCostText, mission.skipCost.ToString());
		}
	}

	private void UITab_Message_Show()
	{
		Paint();
	}

	private void UITab_Message_Refresh()
	{
		Paint();
	}
}

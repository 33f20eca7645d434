using System;

/// <summary>
/// The three mission bars below it; a bar's skip button asks to skip its mission.
/// </summary>
public class MissionBoxGroup : MyMonoBehaviour
{
	public Action<int> onSkipMission;

	void Start()
	{
		foreach (MissionBar bar in GetComponentsInChildren<MissionBar>(true))
		{
			MissionBar b = bar;
			b.skipButton.onTouchEnded += (button, touch) =>
			{
				if (onSkipMission != null)
				{
					onSkipMission(b.index);
				}
			};
		}
	}
}

using System;

public class MissionBoxGroup : MyMonoBehaviour
{
	public Action<int> onSkipMission;
}

using System;

public static class MissionsHelper
{
	public static void SkipMission(int index, Action onDone)
	{
		throw new NotImplementedException("missions and challenges");
	}
}

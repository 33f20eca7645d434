using System;

public class MissionBar : MyMonoBehaviour
{
	public int index;

	private void Paint()
	{
		throw new NotImplementedException("missions and challenges");
	}
}

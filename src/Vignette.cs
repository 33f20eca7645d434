/*
 * Places the left and right vignette pieces at minus and plus 1024 times the screen aspect; a
 * 1920x1080 screen gives about 1820.
 */
using UnityEngine;

public class Vignette : MyMonoBehaviour
{
	public Transform lhs;
	public Transform rhs;
	
    protected override void Awake()
    {
        base.Awake();
    }

	void Start()
	{
		float a = (float)Screen.width / (float)Screen.height;
		float X = 1024f * a;
		lhs.transform.SetLocalPositionX(-X);
		rhs.transform.SetLocalPositionX(+X);
	}
}

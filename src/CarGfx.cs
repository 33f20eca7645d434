using UnityEngine;

/// <summary>
/// A car's graphics: the chassis that carries the car and driver meshes, and their animations.
/// </summary>
public class CarGfx : MyMonoBehaviour
{
	public Transform chassis;
	public Animation chassisAnimation;
	public Animation helmetAnimation;

	public GameObject carMesh;
	public GameObject driverMesh;

	public void DoReset()
	{
		chassisAnimation.Stop();
		helmetAnimation.Stop();
	}
}

/*
 * A singleton that caches its particle system. FaceCamera points its forward axis at the game
 * camera, then tilts 90 degrees about its local x axis.
 */
using UnityEngine;

public class ShieldExplosion : MySingletonMonoBehaviour<ShieldExplosion>
{
	public ParticleSystem ps { get; private set; }


	protected override void Awake()
	{
		base.Awake();

		ps = particleSystem;
	}


	public void FaceCamera()
	{
		var to = GameCamera.instance.position;
		transform.LookAt(to, Vector3.up);
		transform.Rotate(new Vector3(90f, 0f, 0f));
	}
}

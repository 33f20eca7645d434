/*
 * A singleton that exposes its GameObject's particle system as ps, cached in Awake.
 */
using UnityEngine;

public class ShieldCrash : MySingletonMonoBehaviour<ShieldCrash>
{
	public ParticleSystem ps { get; private set; }


	protected override void Awake()
	{
		base.Awake();

		ps = particleSystem;
	}
}

/*
 * Keeps a static handle to this object and its Animation component, fetched in Awake after the
 * base Awake has run.
 */
using UnityEngine;

public class StigAnims : MyMonoBehaviour
{
	private static StigAnims _instance;
	public static StigAnims instance { get { return _instance; } }

	public Animation theAnimation { get; private set; }

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
		theAnimation = GetComponent<Animation>();
	}
}

/*
 * An effect that follows the player car's chassis and scrolls its texture with the progress value
 * t. It starts hidden, resets t to 0 whenever it is enabled, and hides itself once t is exactly 1.
 */
using UnityEngine;

public class TransformationEffect : MyMonoBehaviour
{
	Material _material;
	Transform _chassis;

	public float t { get; set; }


	public bool active { get { return gameObject.activeInHierarchy; } }


	protected override void Awake()
	{
		base.Awake();

		_material = renderer.material;
	}


	// Use this for initialization
	void Start()
	{
		_material.mainTextureOffset = Vector2.zero;
		_chassis = PlayerCar.instance.carGfx.chassis;

		gameObject.SetActive(false);
	}


	void OnEnable()
	{
		t = 0f;
	}


	// Update is called once per frame
	void LateUpdate()
	{
		if (t == 1f)
			gameObject.SetActive(false);
		else
		{
			// The x offset moves half as fast as y, so t = 0.5 gives (0.25, 0.5).
			_material.mainTextureOffset = new Vector2(t * 0.5f, t);

			position = _chassis.position;
			eulerAngles = _chassis.eulerAngles;
		}
	}
}

/*
 * A singleton pool of scenery props with two searches over the pooled list, one by id and one by
 * type and optional placement. A found prop is marked out of the pool before it is returned, and
 * null means no free prop matched.
 */
using UnityEngine;

public class SceneryPropPool : PropPool<SceneryProp>
{
	private static SceneryPropPool _instance;
	public static SceneryPropPool instance { get { return _instance; } }

	protected override void Awake()
	{
		base.Awake();
		
		_instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	public SceneryProp FindSceneryProp(int id) {
		for (int count = _props.Count, i = 0; i < count; i++) {
			SceneryProp prop = _props[i];
			if (prop.isInPool && prop.id == id) {
				prop.pooled.isInPool = false;
				return prop;
			}
		}
		return null;
	}

	public SceneryProp FindSceneryProp(SceneryPropType type, SceneryPropPlacement? placement = null)
	{
		int count = _props.Count;
		// The search starts at a random index and wraps around; with 5 props and offset 3, it
		// checks 3, 4, 0, 1, 2. A null placement matches any placement.
		int offset = Random.Range(0, count);
		for (int i = 0; i < count; i++) {
			SceneryProp prop = _props[offset++];
			if (prop.isInPool && prop.type == type) {
				if (!placement.HasValue || prop.placement == placement.Value) {
					prop.pooled.isInPool = false;
					return prop;
				}
			}
			if (offset == count) offset = 0;
		}
		return null;
	}

	[ContextMenu("Toggle Gfx")]
	private void DevToggleGfx()
	{
		DevToggleGfxActive();
	}
}

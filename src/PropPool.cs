using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the props below it; all start in the pool, and a returned prop goes back under it.
/// </summary>
public class PropPool<T> : MyMonoBehaviour where T : Prop
{
	protected List<T> _props;

	private bool _gfxActive = true;

	protected override void Awake()
	{
		base.Awake();

		_props = new List<T>(GetComponentsInChildren<T>(true));
		foreach (T prop in _props)
		{
			prop.pooled.isInPool = true;
		}
	}

	protected virtual void Start()
	{
	}

	public void ReturnProp(T prop)
	{
		prop.pooled.isInPool = true;
		prop.parent = theTransform;
		prop.localPosition = Vector3.zero;
	}

	protected void DevToggleGfxActive()
	{
		_gfxActive = !_gfxActive;
		foreach (T prop in _props)
		{
			prop.gameObject.SetActive(_gfxActive);
		}
	}
}

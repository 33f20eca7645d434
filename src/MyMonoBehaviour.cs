using UnityEngine;

/// <summary>
/// Base for the game's components: a cached transform and shortcuts to its position.
/// </summary>
public class MyMonoBehaviour : MonoBehaviour
{
	private Transform _theTransform;

	/// <summary>
	/// Cached on first use, so clones and pooled objects can be moved before their Awake runs.
	/// </summary>
	public Transform theTransform
	{
		get
		{
			if (_theTransform == null)
			{
				_theTransform = transform;
			}
			return _theTransform;
		}
	}

	public float localPositionX
	{
		get { return theTransform.localPosition.x; }
		set { Vector3 p = theTransform.localPosition; p.x = value; theTransform.localPosition = p; }
	}

	public float localPositionY
	{
		get { return theTransform.localPosition.y; }
		set { Vector3 p = theTransform.localPosition; p.y = value; theTransform.localPosition = p; }
	}

	public Vector3 localPosition
	{
		get { return theTransform.localPosition; }
		set { theTransform.localPosition = value; }
	}

	public Vector3 position
	{
		get { return theTransform.position; }
		set { theTransform.position = value; }
	}

	public Vector3 eulerAngles
	{
		get { return theTransform.eulerAngles; }
		set { theTransform.eulerAngles = value; }
	}

	public Transform parent
	{
		get { return theTransform.parent; }
		set { theTransform.parent = value; }
	}

	protected virtual void Awake()
	{
	}
}

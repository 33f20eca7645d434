using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One finger from its start to its end, in screen pixels.
/// </summary>
public class MyTouch
{
	public int fingerId;
	public Vector2 startPosition;
	public Vector2 position;
	public Vector2 deltaPosition;

	/// <summary>
	/// The targets that got this touch when it began.
	/// </summary>
	public List<TouchTarget> targets = new List<TouchTarget>();
}

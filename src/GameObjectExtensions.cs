/*
 * Adds a new child object named after T, placed at its parent's local origin, and returns the T
 * component added to it.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static T CreateChildAndAddComponent<T>(this GameObject go) where T : Component
	{
		var child = new GameObject(typeof(T).Name);
		child.transform.parent = go.transform;
		child.transform.localPosition = Vector3.zero;
		return child.AddComponent<T>();
	}
}

/*
 * Base for the game's ScriptableObjects, giving subclasses an overridable OnEnable.
 */
using UnityEngine;

public class MyScriptableObject : ScriptableObject
{
	protected virtual void OnEnable()
	{
	}
}

using UnityEngine;

public static class ComponentExtensions
{
	/// <summary>
	/// A copy beside the original, at the original's local position.
	/// </summary>
	public static T Clone<T>(this T original) where T : Component
	{
		return Clone(original, original.transform.parent, original.transform.localPosition);
	}

	public static T Clone<T>(this T original, Transform parent) where T : Component
	{
		return Clone(original, parent, original.transform.localPosition);
	}

	/// <summary>
	/// The copy keeps the original's local scale and angles and is always active, even when the
	/// original is an inactive template.
	/// </summary>
	public static T Clone<T>(this T original, Transform parent, Vector3 localPosition) where T : Component
	{
		Transform source = original.transform;
		GameObject go = (GameObject)Object.Instantiate(original.gameObject);
		Transform t = go.transform;
		t.parent = parent;
		t.localPosition = localPosition;
		t.localScale = source.localScale;
		t.localEulerAngles = source.localEulerAngles;
		go.SetActive(true);
		return go.GetComponent<T>();
	}
}

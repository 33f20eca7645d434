/*
 * Each method changes one component of a Transform's local position or scale. localPosition and
 * localScale return copies of a Vector3 struct, so each method reads the whole vector, edits it
 * and writes it back.
 */
using UnityEngine;

public static class TransformExtensions
{
	public static void SetLocalPositionX(this Transform t, float x)
	{
		Vector3 p = t.localPosition;
		p.x = x;
		t.localPosition = p;
	}

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 p = t.localPosition;
		p.y = y;
		t.localPosition = p;
	}

	public static void OffsetLocalPositionX(this Transform t, float dx)
	{
		Vector3 p = t.localPosition;
		p.x += dx;
		t.localPosition = p;
	}

	public static void SetLocalScaleX(this Transform t, float x)
	{
		Vector3 s = t.localScale;
		s.x = x;
		t.localScale = s;
	}
}

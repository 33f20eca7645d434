/*
 * Holds one brag button's nut and spanner sprites and its reward label.
 */
using UnityEngine;

public class SocialBragReward : MyMonoBehaviour
{
	public SpriteMeshAtlasExt nut;
	public SpriteMeshAtlasExt spanner;
	public SpriteMeshGlyphExt text;

	protected override void Awake()
	{
		base.Awake();
	}
}

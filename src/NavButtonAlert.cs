using UnityEngine;

/// <summary>
/// The badge on a nav button.
/// </summary>
public class NavButtonAlert : MonoBehaviour
{
	public SpriteMeshGlyphExt label;
}

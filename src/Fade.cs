using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades every sprite mesh and glyph below it, relative to the alpha each had when first seen.
/// </summary>
public class Fade : MonoBehaviour
{
	private readonly Dictionary<SpriteMesh, float[]> _meshAlphas = new Dictionary<SpriteMesh, float[]>();
	private readonly Dictionary<SpriteMeshGlyphExt, float> _glyphAlphas = new Dictionary<SpriteMeshGlyphExt, float>();

	public void SetAlpha(float a)
	{
		if (!DeviceSpecific.fadeUI)
		{
			return;
		}
		// Looked up on every call, so children cloned after this component woke are faded too.
		foreach (SpriteMesh mesh in GetComponentsInChildren<SpriteMesh>(true))
		{
			float[] alphas;
			if (!_meshAlphas.TryGetValue(mesh, out alphas))
			{
				alphas = new float[mesh.elements.Length];
				for (int i = 0; i < alphas.Length; ++i)
				{
					alphas[i] = mesh.elements[i].color.a;
				}
				_meshAlphas[mesh] = alphas;
			}
			for (int i = 0; i < alphas.Length && i < mesh.elements.Length; ++i)
			{
				mesh.elements[i].color.a = alphas[i] * a;
			}
			mesh.ApplyChanges();
		}
		foreach (SpriteMeshGlyphExt glyph in GetComponentsInChildren<SpriteMeshGlyphExt>(true))
		{
			float alpha;
			if (!_glyphAlphas.TryGetValue(glyph, out alpha))
			{
				alpha = glyph.color.a;
				_glyphAlphas[glyph] = alpha;
			}
			Color c = glyph.color;
			c.a = alpha * a;
			glyph.color = c;
			glyph.ApplyChanges();
		}
	}
}

/*
 * Finds a bundled TextAsset by comparing the hash code of its name rather than the name itself. A
 * null array or no match gives null.
 */
using UnityEngine;
using System.Linq;

public class DataListAsset : ScriptableObject
{
	public TextAsset[] textAssets;

	public TextAsset GetTextAsset (string name)
	{
		TextAsset ta = null;
		if (textAssets != null)
		{
			int hash = name.GetHashCode ();
			ta = textAssets.FirstOrDefault ((TextAsset asset) => asset != null && asset.name.GetHashCode () == hash);
		}
		return ta;
	}
}

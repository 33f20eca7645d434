/*
 * Bundled data lists, one per platform; an empty osx or win slot falls back to iOS.
 */
using UnityEngine;

public class DataAsset : ScriptableObject
{
	public DataListAsset iOS;
	public DataListAsset android;
	public DataListAsset osx;
	public DataListAsset win;
	public DataListAsset wp8;
}

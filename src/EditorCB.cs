/*
 * Inspector-set fake results for the ad flow; it overrides nothing, so the empty CBSystem defaults
 * apply.
 */
using UnityEngine;

public class EditorCB : CBSystem
{
	public CB.FinishType showInterstitialResult;
	public CB.FinishType showMoreAppsResult;
	public bool cacheInterstitialResult = true;
	public bool cacheMoreAppsResult = true;

	public EditorCB ()
	{
	}
}

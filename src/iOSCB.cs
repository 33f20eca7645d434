/*
 * Adds nothing to CommonCB, so caching uses the shared calls and showing does nothing.
 */
using UnityEngine;

public class iOSCB : CommonCB
{
	public iOSCB()
	{
	}
}

/*
 * Adds nothing to FAASystem, and FAAManager.Start destroys it before adding the real system.
 */
using FAA;
using UnityEngine;

public class EditorFAA : FAASystem
{
	public EditorFAA ()
	{
	}
}

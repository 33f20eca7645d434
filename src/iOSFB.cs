/*
 * Adds nothing to DeviceFB, so it uses the same FacebookAndroid calls and event handling.
 */
using UnityEngine;


public class iOSFB : DeviceFB
{
    public iOSFB()
    {
    }
}

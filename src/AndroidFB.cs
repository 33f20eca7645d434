/*
 * Android Facebook system that keeps a static copy of session validity from FacebookAndroid,
 * refreshed by IsSessionValid or UpdateSessionValidity and cleared by InvalidateSession.
 */
using UnityEngine;
using Prime31;


public class AndroidFB : DeviceFB
{
    public AndroidFB()
    {
    }


    public override bool IsSessionValid()
    {
        sessionValid = FacebookAndroid.isSessionValid();
        return sessionValid;
    }


    public static void UpdateSessionValidity()
    {
        sessionValid = FacebookAndroid.isSessionValid();
    }


    public static void InvalidateSession()
    {
        sessionValid = false;
    }


    private static bool sessionValid = false;
}

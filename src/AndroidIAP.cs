/*
 * Abstract base that adds nothing to IAPSystem and is the parent of AmaznIAP.
 */
using UnityEngine;

public abstract class AndroidIAP : IAPSystem
{
    protected AndroidIAP()
    {
    }
}

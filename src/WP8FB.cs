/*
 * Adds nothing to CommonFB, so IsSessionValid stays false and guarded calls run only with
 * babysitter set.
 */
using UnityEngine;

public class WP8FB : CommonFB
{
    public WP8FB()
    {
    }
}

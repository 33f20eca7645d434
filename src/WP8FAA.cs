/*
 * Adds nothing to FAASystem, so every call keeps the base no-op behaviour.
 */
using UnityEngine;

public class WP8FAA : FAASystem
{
    public WP8FAA()
    {
    }
}

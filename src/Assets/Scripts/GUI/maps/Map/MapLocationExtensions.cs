/*
 * Lookups over a Map's MapLocation array. Each returns the first match in array order, or null
 * when nothing matches, skipping null entries.
 */
using TMPro;
using UnityEngine;
using VelsaVel.Utilities;

public static class MapLocationExtensions
{
    public static MapLocation GetFirstUnlockedLocation(this MapLocation[] locations)
    {
        if (!locations.IsNullOrEmpty())
        {
            foreach (MapLocation location in locations)
            {
                if (location != null)
                {
                    if (!location.IsLocked) { return location; }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The array must not be null. Map passes its SafeLocations, which GetComponentsInChildren
    /// fills.
    /// </summary>
    public static MapLocation GetLocation(this MapLocation[] array, Region region)
    {
        foreach (MapLocation next in array)
        {
            if (next != null)
            {
                if (next.Region == region) { return next; }
            }
        }

        return null;
    }
}

/*
 * Applies a query or action across an array of Map panels, which WorldMap keeps sorted by
 * priority. Each helper treats a null or empty array as nothing found and skips null entries. The
 * lookups return the first hit, so array order decides which map answers when several share a
 * region.
 */
using TMPro;
using UnityEngine;
using VelsaVel.Utilities;

public static class MapExtensions
{
    public static bool IsValid(this Map map)
    {
        return map != null;
    }

    /// <summary>
    /// False for a null or empty array, and when no map's GameObject is active in the hierarchy.
    /// </summary>
    public static bool IsAnyVisible(this Map[] maps)
    {
        if (!maps.IsNullOrEmpty())
        {
            foreach (Map map in maps)
            {
                if (map.IsValid())
                {
                    if (map.IsVisible) { return true; }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// WorldMap uses this as the first gate on opening: with no useable map the screen cannot open.
    /// </summary>
    public static bool IsAnyUseable(this Map[] maps)
    {
        if (!maps.IsNullOrEmpty())
        {
            foreach (Map map in maps)
            {
                if (map.IsValid())
                {
                    if (map.IsUseable) { return true; }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Every valid map gets the region, not just the visible one, so hidden maps keep their markers
    /// and unlocks current.
    /// </summary>
    public static void SetActiveRegionOnAll(this Map[] maps, Region region)
    {
        if(!maps.IsNullOrEmpty())
        {
            foreach (Map map in maps)
            {
                if (map.IsValid())
                {
                    map.SetActiveRegion(region);
                }
            }
        }
    }

    /// <summary>
    /// A map with no location for the region is passed over; the search stops at the first map that
    /// has one.
    /// </summary>
    public static MapLocation TryGetLocationFromRegion(this Map[] maps, Region region)
    {
        if (!maps.IsNullOrEmpty())
        {
            foreach (Map map in maps)
            {
                if (map.IsValid())
                {
                    MapLocation location = map.TryGetLocationFromRegion(region);
                    if (location != null)
                    {
                        return location;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A location found with a null sprite does not end the search; later maps are still tried.
    /// </summary>
    public static Sprite TryGetRegionIcon(this Map[] maps, Region region)
    {
       if(!maps.IsNullOrEmpty())
        {
            foreach (Map map in maps)
            {
                if (map.IsValid())
                {
                    Sprite sprite = map.TryGetRegionIcon(region);
                    if (sprite != null)
                    {
                        return sprite;
                    }
                }
            }
        }

        return null;
    }
}

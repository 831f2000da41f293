/*
 * Finds the item in a list nearest to a point by straight-line distance.
 */
using System.Collections.Generic;
using UnityEngine;

public static class IPositionExtensions
{
    public static T GetClosest<T>(this List<T> items, Vector2 position) where T : IPosition
    {
        T closestMatch = default(T);
        // -1 marks that no candidate exists yet, so the first non-null item always becomes the
        // match. Ties keep the earlier item because the comparison is strict. An empty or all-null
        // list returns default(T).
        float closestDistance = -1.0f;

        foreach (T t in items)
        {
            if (t != null)
            {
                float distance = Vector2.Distance(t.Position, position);
                if (closestDistance < 0 || distance < closestDistance)
                {
                    closestDistance = distance;
                    closestMatch = t;
                }
            }
        }

        return closestMatch;
    }
}

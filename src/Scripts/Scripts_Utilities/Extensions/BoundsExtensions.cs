using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class BoundsExtensions
    {
        /// <summary>
        /// Returns a random offset within ±extents on each axis; bounds.center is not added, so the
        /// point is center-relative.
        /// </summary>
        public static Vector3 GetRandomPointInside(this Bounds bounds)
        {
            Vector3 extents = bounds.extents;
            return new Vector3(Random.Range(-extents.x, extents.x), Random.Range(-extents.y, extents.y), Random.Range(-extents.z, extents.z));
        }
    }
}

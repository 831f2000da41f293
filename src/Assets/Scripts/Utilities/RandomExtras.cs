/*
 * Thin wrappers over UnityEngine.Random, so the int overloads exclude max while the float ones
 * include it.
 */
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class RandomExtras
    {
        public static float Range(Vector2 range) => Random.Range(range.x, range.y);

        public static float Range(float min, float max) => Random.Range(min, max);

        public static int Range(int min, int max) => Random.Range(min, max);

        /// <summary>
        /// True with a percent chance: 30 passes for rolls 0 to 29 of 100. A percent of 0 never
        /// passes and 100 always does.
        /// </summary>
        public static bool Boolean(int percent) => Random.Range(0, 100) < percent;

        /// <summary>
        /// Items must not be empty, since index 0 is taken even then.
        /// </summary>
        public static T RandomItem<T>(params T[] items) => items[Random.Range(0, items.Length)];

        /// <summary>
        /// A random offset within -x..x and -y..y.
        /// </summary>
        public static Vector2 Vector2(float x, float y) => new Vector2(Random.Range(-x, x), Random.Range(-y, y));
    }
}

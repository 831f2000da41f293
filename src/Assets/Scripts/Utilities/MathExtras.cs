/*
 * Small float and Vector2 helpers for distance checks, 2D directions and easing, used by UI
 * scrolling to test how close an element is to an edge and to smooth motion.
 */
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class MathExtras
    {
        public static bool WithinDistance(this float a, float b, float distance) => Mathf.Abs(a - b) <= distance;

        public static bool WithinDistance(this Vector2 a, Vector2 b, float distance) => (a - b).magnitude <= distance;

        public static Vector2 GetDirectionTowards2D(Vector2 from, Vector2 to) => (to - from).normalized;

        public static Vector2 GetDirectionAway2D(Vector2 from, Vector2 to) => -GetDirectionTowards2D(from, to);

        public static int GetDirectionTowards2DHorizontal(Vector2 from, Vector2 to) => GetDirectionTowards2DHorizontal(from.x, to.x);
        /// <summary>
        /// Equal x values return -1, so "towards" reads as left when from and to share a column.
        /// </summary>
        public static int GetDirectionTowards2DHorizontal(float fromX, float toX) => fromX < toX ? 1 : -1;

        public static int GetDirectionAway2DHorizontal(Vector2 from, Vector2 to) => -GetDirectionTowards2DHorizontal(from, to);

        public static int GetDirectionAway2DHorizontal(float fromX, float toX) => -GetDirectionTowards2DHorizontal(fromX, toX);

        /// <summary>
        /// Cubic ease meant for t in 0..1 and not clamped: t=0.25 gives 0.0625*2.5=0.15625, and
        /// t=0.5 gives 0.5.
        /// </summary>
        public static float SmoothStep(this float t) => t * t * (3f - 2f * t);
    }
}

using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class ScreenInfo
    {
        /// <summary>
        /// The screen size the values are made for (16:9).
        /// </summary>
        private static readonly Vector2 referenceSize = new Vector2(1920f, 1080f);

        public static float CurrentHorizontalRatio => (float)Screen.width / Screen.height;

        /// <summary>
        /// A value made for the reference screen size, scaled to the current screen size.
        /// </summary>
        public static Vector2 GetScaledScreenValue(Vector2 value) => new Vector2(value.x * Screen.width / referenceSize.x, value.y * Screen.height / referenceSize.y);
    }
}

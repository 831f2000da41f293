/*
 * Builds new colors with the RGB channels kept and alpha either replaced or scaled; the input
 * color is a value type and stays unchanged.
 */
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class ColorExtensions
    {
        public static Color SetAlpha(this Color color, float alphaFrom0To1)
        {
            return new Color(color.r, color.g, color.b, alphaFrom0To1);
        }
        public static Color MultiplyAlpha(this Color color, float multiplier)
        {
            return new Color(color.r, color.g, color.b, color.a * multiplier);
        }
    }
}

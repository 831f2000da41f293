/*
 * Assigns one color to every UI Graphic in an array or list, skipping null entries and ignoring
 * null or empty collections. Both overloads behave the same; only the collection type differs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVel.Utilities
{
    public static class GraphicExtensions
    {
        public static void SetAllColors(this Graphic[] renderers, Color value)
        {
            if (!renderers.IsNullOrEmpty())
            {
                foreach (Graphic image in renderers)
                {
                    if (image != null)
                    {
                        image.color = value;
                    }
                }
            }
        }
        public static void SetAllColors(this List<Graphic> renderers, Color value)
        {
            if (!renderers.IsNullOrEmpty())
            {
                foreach (Graphic images in renderers)
                {
                    if (images != null)
                    {
                        images.color = value;
                    }
                }
            }
        }
    }
}

/*
 * Applies one color or one sprite to every SpriteRenderer in an array or list, skipping null
 * renderers and ignoring null or empty collections.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class SpriteRendererExtensions
    {
        /// <summary>
        /// The array and list versions behave identically; only the collection type differs.
        /// </summary>
        public static void SetAllColors(this SpriteRenderer[] renderers, Color value)
        {
            if (!renderers.IsNullOrEmpty())
            {
                foreach (SpriteRenderer renderer in renderers)
                {
                    if (renderer != null)
                    {
                        renderer.color = value;
                    }
                }
            }
        }
        public static void SetAllColors(this List<SpriteRenderer> renderers, Color value)
        {
            if (!renderers.IsNullOrEmpty())
            {
                foreach (SpriteRenderer renderer in renderers)
                {
                    if (renderer != null)
                    {
                        renderer.color = value;
                    }
                }
            }
        }
        /// <summary>
        /// Passing null clears the sprite on every renderer.
        /// </summary>
        public static void SetAllSprites(this SpriteRenderer[] renderers, Sprite value)
        {
            if (!renderers.IsNullOrEmpty())
            {
                foreach (SpriteRenderer renderer in renderers)
                {
                    if (renderer != null)
                    {
                        renderer.sprite = value;
                    }
                }
            }
        }
        /// <summary>
        /// This overload shares the SetAllColors name but takes a Sprite and assigns
        /// renderer.sprite, so for a List the argument type decides whether the color or the sprite
        /// version runs.
        /// </summary>
        public static void SetAllColors(this List<SpriteRenderer> renderers, Sprite value)
        {
            if (!renderers.IsNullOrEmpty())
            {
                foreach (SpriteRenderer renderer in renderers)
                {
                    if (renderer != null)
                    {
                        renderer.sprite = value;
                    }
                }
            }
        }
    }
}

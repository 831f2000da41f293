/*
 * Draws rich-text header labels in IMGUI using one shared, lazily created GUIStyle with rich text
 * enabled.
 */
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class CustomStyles
    {
        private static GUIStyle richStyle;
        public static GUIStyle RichStyle
        {
            get
            {
                if (richStyle == null)
                {
                    richStyle = new GUIStyle { richText = true };
                }
                return richStyle;
            }
        }
    }
    public static class GUILayoutExtras
    {
        public static void Header(string content, int size = 15)
        {
            Header(content, Color.white, size);
        }
        public static void Header(string content, Color color, int size = 15)
        {
            // The content is wrapped in bold, then size, then color tags, so the color tag is
            // outermost.
            GUILayout.Label(content.AddRichBoldTag().AddRichTextSizeTag(size).AddRichTextColorTag(color), CustomStyles.RichStyle);
        }
        public static void Header2(string content, int size = 11)
        {
            // Same as Header but always white, with a default size of 11.
            Header(content, Color.white, size);
        }
    }
}

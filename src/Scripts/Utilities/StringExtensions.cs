/*
 * String helpers for trimming paths, cleaning text of markup and newlines, spacing camel-case
 * words, wrapping text in rich-text tags and pulling numbers out of text. Strings are immutable,
 * so the trimming and tagging helpers return their result rather than changing the input.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static string RemoveAllAfterLastSlash(this string value)
        {
            // Prefers forward slashes; only a string with none falls back to backslashes, e.g.
            // "a/b/c.txt" gives "a/b/".
            if (value.Contains("/")) return value.RemoveAllAfterLast("/");
            else return value.RemoveAllAfterLast("\\");
        }

        public static string RemoveAllAfterLast(this string value, string last)
        {
            if (value.Contains(last))
            {
                int firstLast = value.LastIndexOf(last);
                // The delimiter is added back: "a/b/c" with "/" is cut at index 3 to "a/b", and
                // "a/b/" is returned.
                value = value.Remove(firstLast, value.Length - firstLast) + last;
            }
            return value;
        }

        public static string RemoveAllBeforeLast(this string value, string last)
        {
            if (value.Contains(last))
            {
                int firstLast = value.LastIndexOf(last);
                // Keeps the last delimiter itself: "a/b/c" with "/" loses three characters and
                // returns "/c".
                value = value.Remove(0, firstLast);
            }
            return value;
        }

        /// <summary>
        /// Keeps only ASCII letters, digits, underscore and dot, so spaces are removed too.
        /// </summary>
        public static string RemoveSpecialCharacters(this string value) => Regex.Replace(value, "[^a-zA-Z0-9_.]+", "", RegexOptions.Compiled);

        public static string RemoveMarkupTags(this string value)
        {
            int error = 0;
            while ((value.Contains("<") || value.Contains(">")))
            {
                int firstIndex = value.IndexOf("<");
                int length = value.IndexOf(">") - firstIndex + 1;
                // A stray ">" before the first "<", or a "<" with no ">", gives a missing index or
                // a non-positive length, so all remaining brackets are stripped and the loop ends.
                if (firstIndex < 0 || length <= 0)
                {
                    value = value.Replace("<", "").Replace(">", "");
                    break;
                }
                value = value.Remove(firstIndex, length);
                error++;
                // After 30 tags have been removed, any brackets left are stripped, which makes the
                // loop condition false and ends it.
                if (error >= 30)
                {
                    value = value.Replace("<", "").Replace(">", "");
                }
            }
            return value;
        }

        public static string RemoveAllNewlineTags(this string value)
        {
            value = value.Replace("\n", "");
            value = value.Replace("\r", "");
            return value;
        }

        public static string AddSpacesBetweenCapitals(this string str, bool preserveAcronyms = false)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            var newText = new StringBuilder(str.Length * 2);
            newText.Append(str[0]);
            for (int i = 1; i < str.Length; i++)
            {
                // With preserveAcronyms, "MyHTTPServer" becomes "My HTTP Server"; without it the
                // result is "My HTTPServer", since a capital that follows a capital gets no space.
                if (char.IsUpper(str[i]))
                    if ((str[i - 1] != ' ' && !char.IsUpper(str[i - 1])) ||
                        (preserveAcronyms && char.IsUpper(str[i - 1]) &&
                         i < str.Length - 1 && !char.IsUpper(str[i + 1])))
                        newText.Append(' ');
                newText.Append(str[i]);
            }
            return newText.ToString();
        }

        /// <summary>
        /// ToHtmlStringRGBA yields hex digits without a leading "#", so one is prefixed to form the
        /// color value.
        /// </summary>
        public static string AddRichTextColorTag(this string value, Color color) => value.AddRichTextColorTag("#" + ColorUtility.ToHtmlStringRGBA(color));

        public static string AddRichTextColorTag(this string value, string colorName) => "<color=" + colorName + ">" + value + "</color>";

        public static string AddRichTextSizeTag(this string value, int size) => "<size=" + size.ToString() + ">" + value + "</size>";

        public static string AddRichBoldTag(this string value) => "<b>" + value + "</b>";

        public static string AddNewlines(this string value, int newlines)
        {
            if (newlines > 0)
            {
                for (int i = 0; i < newlines; i++)
                {
                    value += "\n";
                }
            }
            return value;
        }

        /// <summary>
        /// Takes the first integer, which may be negative; text with no digits leaves an empty
        /// match, and int.Parse rejects it with an exception.
        /// </summary>
        public static int GetFirstNumberValue(this string value) => int.Parse(Regex.Match(value, @"-?\d+").Value);

        public static float[] GetAllNumberValues(this string value)
        {
            var matches = Regex.Matches(value, @"[+-]?\d+(\.\d+)?");
            float[] floats = new float[matches.Count];
            int i = 0;
            foreach (Match match in matches)
            {
                // Invariant culture keeps "." as the decimal point; "x -1.5 y 2" yields [-1.5, 2].
                floats[i] = float.Parse(match.Value, System.Globalization.CultureInfo.InvariantCulture);
                i++;
            }
            return floats;
        }

        public static bool ContainsAny(this string value, params string[] values)
        {
            // An empty values array returns false.
            foreach (string s in values)
            {
                if (value.Contains(s))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

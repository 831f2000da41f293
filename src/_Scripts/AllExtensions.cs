using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Extensions class for Arrays.
/// </summary>
public static class EArrayE
{
    /// <summary>
    /// Returns if an array contains a value.
    /// </summary>
    public static bool Contains<T>(this T[] array, T item)
    {
        // A null or empty array returns false instead of throwing.
        if (array.IsValid())
        {
            foreach (var value in array)
            {
                // Null elements are skipped before Equals is called, so searching for null always
                // returns false.
                if (value != null && value.Equals(item)) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns if an array is not null and has any value.
    /// </summary>
    public static bool IsValid<T>(this T[] array) => array != null && array.Length > 0;
}

/// <summary>
/// An Extensions class for Lists.
/// </summary>
public static class EListE
{
    /// <summary>
    /// Removes all null values.
    /// </summary>
    public static void RemoveAllNull<T>(this List<T> list)
    {
        // Walks backwards so RemoveAt only shifts elements that have already been checked.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i] == null) list.RemoveAt(i);
        }
    }
}

/// <summary>
/// An Extensions class for RectTransform.
/// </summary>
public static class ERectTransformE
{
    /// <summary>
    /// Position, the position relative to the anchors will be maintained.
    /// </summary>
    public static void AnchorsToCorners(this RectTransform t)
    {
        if (t == null || t.parent == null)
        {
            return;
        }

        RectTransform parent = t.parent as RectTransform;
        // Offsets are in pixels, and dividing by the parent's size turns them into anchor
        // fractions. Example: anchorMin.x 0.5, offsetMin.x -50 and a parent width of 200 give 0.5
        // - 0.25 = 0.25.
        Vector2 oldMinRelativePosition = new Vector2(t.anchorMin.x + t.offsetMin.x / parent.rect.width, t.anchorMin.y + t.offsetMin.y / parent.rect.height);
        Vector2 oldMaxRelativePosition = new Vector2(t.anchorMax.x + t.offsetMax.x / parent.rect.width, t.anchorMax.y + t.offsetMax.y / parent.rect.height);

        t.anchorMin = oldMinRelativePosition;
        t.anchorMax = oldMaxRelativePosition;
        // With the anchors moved onto the corners, zero offsets keep the rect where it was.
        t.offsetMax = t.offsetMin = new Vector2(0, 0);
    }

    /// <summary>
    /// Position, the position relative to the anchors will be maintained.
    /// </summary>
    public static void CornersToAnchors(this RectTransform t)
    {
        if (t == null)
        {
            return;
        }

        // Zeroing the offsets snaps the rect's corners onto its current anchors.
        t.offsetMax = t.offsetMin = new Vector2(0, 0);
    }
}

/// <summary>
/// An Extensions class for strings.
/// </summary>
public static class EStringE
{
    private static readonly char[] singleNumbers = new char[]
    {
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
    };

    /// <summary>
    /// Example: "ObjectName" becomes "Object Name".
    /// </summary>
    public static string AddSpacesToSentence(this string s, bool preserveAcronyms = false)
    {
        if (string.IsNullOrEmpty(s))
            return string.Empty;

        // The capacity covers the worst case of a space before every character.
        System.Text.StringBuilder newText = new System.Text.StringBuilder(s.Length * 2);
        newText.Append(s[0]);

        for (int i = 1; i < s.Length; i++)
        {
            // An existing space is never doubled. "HTMLParser" stays as it is unless
            // preserveAcronyms is set. Then it becomes "HTML Parser", because a capital after a
            // capital gets a space only when lowercase follows it.
            if (char.IsUpper(s[i]))
                if ((s[i - 1] != ' ' && !char.IsUpper(s[i - 1])) ||
                    (preserveAcronyms && char.IsUpper(s[i - 1]) &&
                     i < s.Length - 1 && !char.IsUpper(s[i + 1])))
                    newText.Append(' ');

            newText.Append(s[i]);
        }

        return newText.ToString();
    }

    /// <summary>
    /// Returns if the string is null or is empty.
    /// </summary>
    public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);

    /// <summary>
    /// Returns the first number in a string.
    /// </summary>
    public static int GetFirstNumber(this string s) => int.Parse(s[s.IndexOfAny(singleNumbers)].ToString());

    /// <summary>
    /// Returns the last number in a string.
    /// </summary>
    public static int GetLastNumber(this string s) => int.Parse(s[s.LastIndexOfAny(singleNumbers)].ToString());

    /// <summary>
    /// Returns the edit distance between two strings: the number of single character changes needed to turn one into the other.
    /// </summary>
    public static int SimilarityScore(this string s, string compare)
    {
        // Null or empty input skips the table, and the distance is just the other string's length.
        if (string.IsNullOrEmpty(s))
        {
            return (string.IsNullOrEmpty(compare)) ? 0 : compare.Length;
        }
        else if (string.IsNullOrEmpty(compare))
        {
            return s.Length;
        }

        int lengthA = s.Length;
        int lengthB = compare.Length;
        var distances = new int[lengthA + 1, lengthB + 1];
        int i = 0;

        // Row and column zero hold the cost of building a prefix from an empty string.
        while (i <= lengthA)
        {
            distances[i, 0] = i++;
        }

        int j = 1;

        while (j <= lengthB)
        {
            distances[0, j] = j++;
        }

        for (int index1 = 1; index1 <= lengthA; index1++)
        {
            for (int index2 = 1; index2 <= lengthB; index2++)
            {
                // value1 is a deletion, value2 an insertion, and value3 a substitution or match.
                // Example: "kitten" to "sitting" gives 3.
                int cost = ((compare[index2 - 1] == s[index1 - 1]) ? 0 : 1);
                int value1 = distances[index1 - 1, index2] + 1;
                int value2 = distances[index1, index2 - 1] + 1;
                int value3 = distances[index1 - 1, index2 - 1] + cost;

                distances[index1, index2] = Math.Min(Math.Min(value1, value2), value3);
            }
        }

        return distances[lengthA, lengthB];
    }
}

/// <summary>
/// An Extensions class regarding <see cref="Text"/>.
/// </summary>
public static class ETextE
{
    /// <summary>
    /// Sets the text value for all <see cref="Text"/> given with the same value.
    /// </summary>
    public static void SetAllText(this Text[] array, string value)
    {
        // A null array throws here, while null entries are skipped.
        foreach (var t in array)
        {
            if (t != null && t.text != value) t.text = value;
        }
    }
}

/*
 * Equality and selection helpers over arrays and lists, treating a null or empty collection as
 * having no matches. Comparisons call Equals on the collection element with the other value as
 * argument, and null elements are skipped rather than compared.
 */
using System;
using System.Collections.Generic;

namespace VelsaVel.Utilities
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// Returns false when item is null, even if compare contains null.
        /// </summary>
        public static bool EqualsAny<T>(this T item, params T[] compare)
        {
            if (item != null && !compare.IsNullOrEmpty())
            {
                foreach (T element in compare)
                {
                    if (element != null && element.Equals(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static bool EqualsAny<T>(this T item, List<T> compare)
        {
            if (item != null && !compare.IsNullOrEmpty())
            {
                foreach (T element in compare)
                {
                    if (element != null && element.Equals(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The same test from the array's side: true when any non-null element equals compare; a
        /// null compare returns false.
        /// </summary>
        public static bool AnyEquals<T>(this T[] array, T compare)
        {
            if (!array.IsNullOrEmpty() && compare != null)
            {
                foreach (T element in array)
                {
                    if (element != null && element.Equals(compare))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Checks every pair of array and compare elements, stopping at the first equal pair, so
        /// cost grows with the product of both lengths.
        /// </summary>
        public static bool AnyEqualsAny<T>(this T[] array, params T[] compare)
        {
            if (!array.IsNullOrEmpty() && !compare.IsNullOrEmpty())
            {
                foreach (T element in array)
                {
                    if (element != null)
                    {
                        foreach(T e in compare)
                        {
                            if (e != null && element.Equals(e))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        public static bool AnyEqualsAny<T>(this T[] array, List<T> compare)
        {
            if (!array.IsNullOrEmpty() && !compare.IsNullOrEmpty())
            {
                foreach (T element in array)
                {
                    if (element != null)
                    {
                        foreach (T e in compare)
                        {
                            if (e != null && element.Equals(e))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Serves as the guard for most helpers here; a zero-length array counts as empty.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            return array == null || array.Length < 1;
        }
        /// <summary>
        /// The index comes from RandomExtras.Range(0, array.Length); a null or empty array returns
        /// default(T).
        /// </summary>
        public static T GetRandomElement<T>(this T[] array)
        {
            if (!array.IsNullOrEmpty())
            {
                return array[RandomExtras.Range(0, array.Length)];
            }
            return default;
        }
        /// <summary>
        /// Counts elements for which item.Equals(reference) is true, e.g. [1, 2, 1] with reference
        /// 1 gives 2.
        /// </summary>
        public static int ContainsCount<T>(this List<T> list, T reference)
        {
            int count = 0;
            list.ForEach(item => { count += item.Equals(reference) ? 1 : 0; });
            return count;
        }
    }
}

/*
 * Membership, random-selection and bulk-add helpers for List<T>, mirroring the array versions in
 * ArrayExtensions. Null or empty lists count as containing nothing, null entries in the value sets
 * are skipped, and equality uses Equals or List.Contains.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class ListExtensions
    {
        #region Contains
        /// <summary>
        /// False when compare is null; otherwise true at the first non-null element equal to it.
        /// </summary>
        public static bool AnyEquals<T>(this List<T> list, T compare)
        {
            if (!list.IsNullOrEmpty() && compare != null)
            {
                foreach (T element in list)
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
        /// Stops at the first matching pair; cost grows with the product of both lengths.
        /// </summary>
        public static bool AnyEqualsAny<T>(this List<T> list, params T[] compare)
        {
            if (!list.IsNullOrEmpty() && !compare.IsNullOrEmpty())
            {
                foreach (T element in list)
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
        /// Null values are skipped, so they never cause a false, but an empty list or empty values
        /// set returns false: [1, 2, 3] with values (1, null, 3) is true, while any list checked
        /// against no values is false.
        /// </summary>
        public static bool ContainsAll<T>(this List<T> list, params T[] values)
        {
            if (!list.IsNullOrEmpty() && !values.IsNullOrEmpty())
            {
                foreach (T value in values)
                {
                    if (value != null && !list.Contains(value))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        public static bool ContainsAll<T>(this List<T> list, List<T> values)
        {
            if (!list.IsNullOrEmpty() && !values.IsNullOrEmpty())
            {
                foreach (T value in values)
                {
                    if (value != null && !list.Contains(value))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// True at the first non-null value the list contains; [1, 2] with values (3, 2) returns
        /// true on 2.
        /// </summary>
        public static bool ContainsAny<T>(this List<T> list, params T[] values)
        {
            if (!list.IsNullOrEmpty() && !values.IsNullOrEmpty())
            {
                foreach (T value in values)
                {
                    if (value != null && list.Contains(value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static bool ContainsAny<T>(this List<T> list, List<T> values)
        {
            if (!list.IsNullOrEmpty() && !values.IsNullOrEmpty())
            {
                foreach (T value in values)
                {
                    if (value != null && list.Contains(value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion // Contains
        #region Generic
        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count <= 0;
        }
        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so every index from 0 to Count
        /// - 1 can be picked.
        /// </summary>
        public static T GetRandomElement<T>(this List<T> list)
        {
            if (!list.IsNullOrEmpty())
            {
                return list[Random.Range(0, list.Count)];
            }
            return default;
        }
        /// <summary>
        /// Returns a new list sorted by a fresh Guid per element; the source list keeps its order.
        /// </summary>
        public static List<T> RandomizeElementsOrder<T>(this List<T> list)
        {
            return list.OrderBy(element => System.Guid.NewGuid()).ToList();
        }
        /// <summary>
        /// Null values are not added, and the target list itself must not be null.
        /// </summary>
        public static void AddAll<T>(this List<T> list, List<T> values)
        {
            if (!values.IsNullOrEmpty())
            {
                foreach (T value in values)
                {
                    if (value != null)
                    {
                        list.Add(value);
                    }
                }
            }
        }
        public static void AddAll<T>(this List<T> list, params T[] values)
        {
            if (!values.IsNullOrEmpty())
            {
                foreach (T value in values)
                {
                    if (value != null)
                    {
                        list.Add(value);
                    }
                }
            }
        }
        #endregion // Generic
    }
}

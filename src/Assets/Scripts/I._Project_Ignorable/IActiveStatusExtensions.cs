/*
 * Returns a new list of the non-null items whose IsActive is true, in their original order; the
 * input list is left unchanged.
 */
using System.Collections.Generic;

public static class IActiveStatusExtensions
{
    public static List<T> GetAllActive<T>(this List<T> items) where T : IActiveStatus
    {
        List<T> subItems = new List<T>();
        foreach(T t in items)
        {
            if (t != null)
            {
                if (t.IsActive) { subItems.Add(t); }
            }
        }

        return subItems;
    }
}

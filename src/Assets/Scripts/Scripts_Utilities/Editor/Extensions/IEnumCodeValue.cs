/*
 * Lets any IEnumCodeValue be flagged as conflicting when its name or its number equals another's.
 */
using System;

namespace VelsaVel.Utilities
{
    public static class IEnumCodeValueExtensions
    {
        public static bool IsConflicting(this IEnumCodeValue value, IEnumCodeValue compare)
        {
            return value.GetName().Equals(compare.GetName()) || value.GetNumberValue().Equals(compare.GetNumberValue());
        }
    }
}

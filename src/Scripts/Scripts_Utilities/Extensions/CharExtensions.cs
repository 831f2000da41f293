using System;

namespace VelsaVel.Utilities
{
    public static class CharExtensions
    {
        /// <summary>
        /// Case-insensitive check against a, e, i, o, u; 'y' is not a vowel here.
        /// </summary>
        public static bool IsVowel(this char c)
        {
            return "aeiou".IndexOf(c.ToString(), StringComparison.InvariantCultureIgnoreCase) >= 0;
        }
    }
}

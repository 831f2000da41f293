/*
 * Turns a Region into display text from its spaced enum name, with an apostrophe fix for
 * McleansOutpost and a placeholder for None.
 */
using System;
public static class RegionExtensions 
{
    public static string ToDisplayName(this Region region)
    {
        string name = region.ToString().AddSpacesToSentence();

        if (region == Region.McleansOutpost)
        {
            name = name.Replace("Mcleans", "Mclean's");
        }

        if (region == Region.None)
        {
            name = ".....";
        }

        return name;
    }
}

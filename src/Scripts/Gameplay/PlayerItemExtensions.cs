/*
 * Null-tolerant queries over player item arrays: a null or empty array, or a null entry, never
 * counts as a match.
 */
using VelsaVel.Utilities;

public static class PlayerItemExtensions
{
    public static bool IsValidAndActive(this PlayerItem item) => item != null && item.IsActive;
    public static bool IsAnyActive(this PlayerItem[] items)
    {
        if (!items.IsNullOrEmpty())
        {
            foreach (var item in items)
            {
                if (item != null && item.IsActive)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Matches on the item ID alone, so, unlike IsAnyActive, an inactive item still counts.
    /// </summary>
    public static bool IsAnyOfNameID(this PlayerItem[] items, VelsaVel.EasyInventory.ItemNameID nameID)
    {
        if (!items.IsNullOrEmpty())
        {
            foreach (var item in items)
            {
                if (item != null && item.ItemNameID == nameID)
                {
                    return true;
                }
            }
        }

        return false;
    }
}

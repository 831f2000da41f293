using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// handles custom updates and references for each player item
/// </summary>
public class PlayerItemsManager : MonoBehaviour
{
    private static PlayerItemsManager instance;

    private PlayerItem[] allItems;
    private PlayerItem[] SafeAllItems
    {
        get
        {
            // Children are scanned once, inactive ones included. The array is refreshed only when
            // it is null or empty, so PlayerItems added later are missed.
            if (allItems.IsNullOrEmpty())
            {
                allItems = GetComponentsInChildren<PlayerItem>(true);
            }

            return allItems;
        }
    }

    protected float customUpdateFrequency = 0.1F;
    protected void Awake()
    {
        instance = this;
        // Items refresh every 0.1 seconds rather than every frame. Use SetDirty for an immediate
        // pass.
        InvokeRepeating(nameof(CustomUpdateCycle), customUpdateFrequency, customUpdateFrequency);
    }

    protected void CustomUpdateCycle()
    {
        List<string> definedAnimatorBoolNames = new();
        List<string> activeAnimatorBoolNames = new();
        List<string> inactiveAnimatorBoolNames = new();

        foreach (PlayerItem item in SafeAllItems)
        {
            if (item != null)
            {
                if (item.HasAnimatorBool)
                {
                    if (!definedAnimatorBoolNames.Contains(item.AnimatorBoolName))
                    {
                        definedAnimatorBoolNames.Add(item.AnimatorBoolName);
                    }

                    // Active state is read before the item's own CustomUpdate, so the animator
                    // reflects the state from the previous cycle.
                    if (item.IsActive)
                        activeAnimatorBoolNames.Add(item.AnimatorBoolName);
                    else
                        inactiveAnimatorBoolNames.Add(item.AnimatorBoolName);
                }

                item.CustomUpdate();
            }
        }

        foreach (string boolName in definedAnimatorBoolNames)
        {
            // A bool shared by several items is true when any of them is active. Every defined
            // name must exist as a parameter on the player Animator.
            Player.Animator.SetBool(boolName, activeAnimatorBoolNames.Contains(boolName));
        }
    }

    /// <summary>
    /// sets the custom update cycle to a immediate value
    /// </summary>
    internal static void SetDirty()
    {
        // This is a no-op before any PlayerItemsManager has woken.
        instance?.CustomUpdateCycle();
    }

    /// <summary>
    /// returns true if the specified item is active from any sub player item
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    internal static bool IsItemActive(ItemNameID itemID)
    {
        return GetItem(itemID) != null;
    }

    /// <summary>
    /// returns the specified item from any sub player items
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    internal static PlayerItem GetItem(ItemNameID itemID)
    {
        if (instance != null)
        {
            foreach (var item in instance.SafeAllItems)
            {
                // Returns the first active match in child order, and only active items are found.
                if (item.IsValidAndActive() && item.ItemNameID == itemID)
                {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// returns true if any of the input item ids are active from any sub player items
    /// </summary>
    /// <param name="itemIDs"></param>
    /// <returns></returns>
    internal static bool IsAnyItemActive(params ItemNameID[] itemIDs)
    {
        // An empty id list, or only NULL ids, gives false.
        return !GetItems(itemIDs).IsNullOrEmpty();
    }

    /// <summary>
    /// returns a list of the specified items from any sub player items
    /// </summary>
    /// <param name="itemIDs"></param>
    /// <returns></returns>
    internal static List<PlayerItem> GetItems(params ItemNameID[] itemIDs)
    {
        List<PlayerItem> items = new();

        if (instance != null)
        {
            foreach (var item in instance.SafeAllItems)
            {
                if (item.IsValidAndActive())
                {
                    // NULL ids are skipped. An id repeated in itemIDs adds the same item once per
                    // repeat.
                    foreach (ItemNameID id in itemIDs)
                    {
                        if (id != ItemNameID.NULL)
                        {
                            if (item.ItemNameID == id)
                            {
                                items.Add(item);
                            }
                        }
                    }
                }
            }
        }

        return items;
    }

    /// <summary>
    /// returns true if the item is determined to be getting referenced by any sub player items of a type generic
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    internal static bool IsItemExplicitlyDefined(ItemNameID itemID)
    {
        return GetExplicitlyDefinedItem(itemID) != null;
    }

    /// <summary>
    /// returns the specified item from any sub player items of a type generic
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    internal static PlayerItem GetExplicitlyDefinedItem(ItemNameID itemID)
    {
        if (instance != null)
        {
            foreach (var item in instance.SafeAllItems)
            {
                // Generic items are excluded, so a generic item that copied the equipped id does
                // not count itself. Inactive explicit items do not count either.
                if (item.IsValidAndActive() && item.ItemNameID == itemID && !item.IsGeneric)
                {
                    return item;
                }
            }
        }

        return null;
    }
}

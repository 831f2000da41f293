/*
 * Aggregates per-inventory operations across arrays or lists of Inventory so callers can treat
 * several inventories as one pool. Most methods skip null or disabled entries through
 * IsValidAndEnabled. They then sum the per-inventory results, gather slots into one new list, or
 * forward a call to each entry. The add, remove, clear, slot-gathering and slot-parent methods
 * first order entries by processOrder, so lower values are visited first. Adding fills inventories
 * in that order and turns any leftover into world objects through Item.Discard. GenerateData and
 * ApplyData carry inventory state to and from Inventory.Data.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using VelsaVel.Utilities;

namespace VelsaVel.EasyInventory {
  public static class InventoryExtensions {
    /// <summary>
    /// This is the common filter: most aggregate methods below skip a null reference or an
    /// inventory whose Enabled is false.
    /// </summary>
    public static bool IsValidAndEnabled(this Inventory inventory) => inventory != null && inventory.Enabled;

    #region Sorting
    /// <summary>
    /// OrderBy is a stable sort, so inventories with equal processOrder keep their list order. Null
    /// entries sort as if their processOrder were 0 and stay in the result. A new list is returned
    /// and the input is left unchanged. Example: orders [2, null, 1] become [null, 1, 2].
    /// </summary>
    public static List<Inventory> SortByProcessOrder(this List<Inventory> inventories) {
      return inventories.OrderBy(inventory => inventory != null ? inventory.processOrder : 0).ToList();
    }
    /// <summary>
    /// Array overload with the same ordering; it returns a List, which the array methods below
    /// iterate.
    /// </summary>
    public static List<Inventory> SortByProcessOrder(this Inventory[] inventories) {
      return inventories.OrderBy(inventory => inventory != null ? inventory.processOrder : 0).ToList();
    }
    #endregion

    #region Common
    /// <summary>
    /// Returns true for a null or empty list, and false as soon as one non-null inventory reports
    /// it is not full. Disabled inventories are still checked here.
    /// </summary>
    public static bool AreAllFull(this List<Inventory> inventories) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null && !inventory.IsFull())
            return false;
        }
        return true;
      }
      else { return true; }
    }
    /// <summary>
    /// Same rule as the list overload, but disabled inventories are skipped as well. An array whose
    /// only non-full inventories are disabled therefore counts as all full.
    /// </summary>
    public static bool AreAllFull(this Inventory[] inventories) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled() && !inventory.IsFull())
            return false;
        }
        return true;
      }
      else { return true; }
    }
    /// <summary>
    /// Sums each enabled inventory's own CapacityFor for the item. For example, capacities 5 and 3
    /// give 8, and a null or empty list gives 0.
    /// </summary>
    public static int CapacityFor(this List<Inventory> inventories, int itemID) {
      int count = 0;
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            count += inventory.CapacityFor(itemID);
          }
        }
      }
      return count;
    }
    /// <summary>
    /// Array overload with the same summing; null or empty input gives 0.
    /// </summary>
    public static int CapacityFor(this Inventory[] inventories, int itemID) {
      int count = 0;
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            count += inventory.CapacityFor(itemID);
          }
        }
      }
      return count;
    }
    #endregion

    /// <summary>
    /// Spreads count units of the item over inventories in processOrder. Count is passed by
    /// reference, so each Add leaves behind what it could not place for the next inventory. Returns
    /// null once count reaches 0; otherwise the remainder is discarded at
    /// positionToDiscardAtIfFull. Example: for count 10, if the first inventory leaves 4 and the
    /// second leaves 1, one unit is discarded. A null or empty array discards the full count.
    /// </summary>
    public static GameObject[] AddToFirstAvailable(this Inventory[] inventories, int itemID, int count, Vector3? positionToDiscardAtIfFull = null) {
      // Equip audio plays once per call, before anything is added, even when every unit ends up
      // discarded.
      Inventory.PlayEquipAudio();
      if (inventories != null && inventories.Length > 0) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.Add(itemID, ref count);
            if (count <= 0)
              return null;
          }
        }
      }
      // GetValueOrDefault yields Vector3.zero when no position was given; the discarded objects
      // are returned to the caller.
      return Item.Discard(itemID, count, positionToDiscardAtIfFull.GetValueOrDefault());
    }
    /// <summary>
    /// Removes units in processOrder, with each Remove lowering count by reference until it reaches
    /// 0. If the inventories run out first, the leftover is only logged and the partial removal
    /// stands. Example: removing 5 when enabled inventories hold 3 takes those 3 and warns that 2
    /// remain.
    /// </summary>
    public static void RemoveFromFirstAvailable(this Inventory[] inventories, int itemID, int count) {
      Inventory.PlayEquipAudio();
      if (inventories != null && inventories.Length > 0) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.Remove(itemID, ref count);
            if (count <= 0)
              return;
          }
        }
        // The warning reads the item name from ItemDatabase. It is logged only for a non-empty
        // array, so a null or empty array returns without a message.
        Debug.LogWarning("The array of inventories did not have enough (" + ItemDatabase.GetItem(itemID).Name + ") items and a remove attempt still had a count of (" + count + ") remaining.");
      }
    }
    /// <summary>
    /// Clears each enabled inventory in processOrder; the audio plays even when there is nothing to
    /// clear.
    /// </summary>
    public static void Clear(this Inventory[] inventories) {
      Inventory.PlayEquipAudio();
      if (inventories != null && inventories.Length > 0) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.Clear();
          }
        }
      }
    }
    /// <summary>
    /// Collects the objects each enabled inventory discards for the given IDs, in array order
    /// rather than processOrder. A null or empty array gives an empty list.
    /// </summary>
    public static List<GameObject> DiscardAll(this Inventory[] inventories, Vector3 discardPosition, params int[] itemIDs) {
      var discardeds = new List<GameObject>();
      if (inventories != null && inventories.Length > 0) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            discardeds.AddAll(inventory.DiscardAll(discardPosition, itemIDs));
          }
        }
      }
      return discardeds;
    }

    /// <summary>
    /// True when the count summed across enabled inventories is above 0.
    /// </summary>
    public static bool Contains(this List<Inventory> inventories, int itemID) => inventories.ContainsCount(itemID) > 0;
    /// <summary>
    /// Stops at the first enabled inventory holding any of the IDs; an empty ID list gives false.
    /// </summary>
    public static bool ContainsAny(this List<Inventory> inventories, params int[] itemIDs) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            foreach (int id in itemIDs) {
              if (inventory.Contains(id))
                return true;
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Sums per-inventory counts over enabled entries; for example, counts 4 and 0 give 4.
    /// </summary>
    public static int ContainsCount(this List<Inventory> inventories, int itemID) {
      int count = 0;
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            count += inventory.ContainsCount(itemID);
          }
        }
      }
      return count;
    }
    /// <summary>
    /// Looks only at slots explicitly of the given types across enabled inventories. It adds the
    /// Count of each non-empty slot whose item ID matches, so units of the same item in other slots
    /// are not counted.
    /// </summary>
    public static int SlotsOfExplicitTypeContainsCount(this List<Inventory> inventories, int itemID, params ItemType[] itemTypes) {
      int count = 0;
      var slots = inventories.GetSlotsExplicitlyOfType(itemTypes);
      foreach (var slot in slots) {
        if (!slot.IsNullOrEmpty()) {
          if (slot.Item.ID.Equals(itemID)) {
            count += slot.Item.Count;
          }
        }
      }
      return count;
    }
    /// <summary>
    /// True when ContainsAnyOfTypesCount finds more than 0 across enabled inventories.
    /// </summary>
    public static bool ContainsAnyOfTypes(this List<Inventory> inventories, params ItemType[] types) => inventories.ContainsAnyOfTypesCount(types) > 0;
    public static int ContainsAnyOfTypesCount(this List<Inventory> inventories, params ItemType[] types) {
      int count = 0;
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            count += inventory.ContainsAnyOfTypesCount(types);
          }
        }
      }
      return count;
    }
    /// <summary>
    /// Without an ID filter, this sums the stack counts of every non-empty slot explicitly of the
    /// given types, whatever item each slot holds. For example, stacks of 3 and 2 give 5.
    /// </summary>
    public static int SlotsOfExplicitTypeContainsCount(this List<Inventory> inventories, params ItemType[] itemTypes) {
      int count = 0;
      var slots = inventories.GetSlotsExplicitlyOfType(itemTypes);
      foreach (var slot in slots) {
        if (!slot.IsNullOrEmpty()) {
          count += slot.Item.Count;
        }
      }
      return count;
    }

    public static bool Contains(this Inventory[] inventories, int itemID) => inventories.ContainsCount(itemID) > 0;
    public static bool ContainsAny(this Inventory[] inventories, params int[] itemIDs) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            foreach (int id in itemIDs) {
              if (inventory.Contains(id))
                return true;
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Each ID must be found in at least one enabled inventory, not necessarily the same one, and
    /// the first ID with no match returns false. Example: IDs {1, 2}, with 1 in inventory A and 2
    /// in inventory B, give true. An empty ID list gives true for a non-empty array, while a null
    /// or empty array gives false.
    /// </summary>
    public static bool ContainsAll(this Inventory[] inventories, params int[] itemIDs) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (int id in itemIDs) {
          bool flag = false;
          foreach (var inventory in inventories) {
            if (inventory.IsValidAndEnabled() && inventory.Contains(id)) {
              flag = true;
              break;
            }
          }
          if (!flag)
            return false;
        }
        return true;
      }
      return false;
    }
    public static int ContainsCount(this Inventory[] inventories, int itemID) {
      int count = 0;
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            count += inventory.ContainsCount(itemID);
          }
        }
      }
      return count;
    }
    /// <summary>
    /// Array overload of the ID-filtered slot count; it reads slots in processOrder.
    /// </summary>
    public static int SlotsOfExplicitTypeContainsCount(this Inventory[] inventories, int itemID, params ItemType[] itemTypes) {
      int count = 0;
      var slots = inventories.GetSlotsExplicitlyOfType(itemTypes);
      foreach (var slot in slots) {
        if (!slot.IsNullOrEmpty()) {
          if (slot.Item.ID.Equals(itemID)) {
            count += slot.Item.Count;
          }
        }
      }
      return count;
    }
    public static bool ContainsAnyOfTypes(this Inventory[] inventories, params ItemType[] types) => inventories.ContainsAnyOfTypesCount(types) > 0;
    public static int ContainsAnyOfTypesCount(this Inventory[] inventories, params ItemType[] types) {
      int count = 0;
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory.IsValidAndEnabled()) {
            count += inventory.ContainsAnyOfTypesCount(types);
          }
        }
      }
      return count;
    }
    public static int SlotsOfExplicitTypeContainsCount(this Inventory[] inventories, params ItemType[] itemTypes) {
      int count = 0;
      var slots = inventories.GetSlotsExplicitlyOfType(itemTypes);
      foreach (var slot in slots) {
        if (!slot.IsNullOrEmpty()) {
          count += slot.Item.Count;
        }
      }
      return count;
    }

    /// <summary>
    /// Builds a new list of slots from enabled inventories in processOrder, so slots from lower
    /// processOrder inventories come first. Null or empty input gives an empty list.
    /// </summary>
    internal static List<Slot> GetAllSlots(this List<Inventory> inventories) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetAllSlots());
          }
        }
      }
      return slots;
    }
    /// <summary>
    /// Same gathering, restricted to slots each inventory reports as explicitly of the given types;
    /// the SlotsOfExplicitTypeContainsCount methods depend on it.
    /// </summary>
    internal static List<Slot> GetSlotsExplicitlyOfType(this List<Inventory> inventories, params ItemType[] itemTypes) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetSlotsExplicitlyOfType(itemTypes));
          }
        }
      }
      return slots;
    }
    /// <summary>
    /// Gathers the slots that each enabled inventory's GetSlotsContainingAnyOfTypes returns for the
    /// types.
    /// </summary>
    internal static List<Slot> GetSlotsContainingTypes(this List<Inventory> inventories, params ItemType[] itemTypes) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetSlotsContainingAnyOfTypes(itemTypes));
          }
        }
      }
      return slots;
    }
    internal static List<Slot> GetAllSlots(this Inventory[] inventories) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetAllSlots());
          }
        }
      }
      return slots;
    }
    internal static List<Slot> GetSlotsExplicitlyOfType(this Inventory[] inventories, params ItemType[] itemTypes) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetSlotsExplicitlyOfType(itemTypes));
          }
        }
      }
      return slots;
    }
    internal static List<Slot> GetSlotsContainingAnyOfTypes(this Inventory[] inventories, params ItemType[] itemTypes) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetSlotsContainingAnyOfTypes(itemTypes));
          }
        }
      }
      return slots;
    }
    /// <summary>
    /// Gathers the slots holding any of the IDs from enabled inventories, in processOrder.
    /// </summary>
    internal static List<Slot> GetSlotsContaining(this List<Inventory> inventories, params int[] itemIDs) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetSlotsContaining(itemIDs));
          }
        }
      }
      return slots;
    }
    internal static List<Slot> GetSlotsContaining(this Inventory[] inventories, params int[] itemIDs) {
      var slots = new List<Slot>();
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            slots.AddRange(inventory.GetSlotsContaining(itemIDs));
          }
        }
      }
      return slots;
    }

    /// <summary>
    /// Forwards the call to enabled inventories in processOrder; disabled ones keep their current
    /// slot parents.
    /// </summary>
    public static void ResetAllSlotsParents(this List<Inventory> inventories) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.ResetAllSlotsParents();
          }
        }
      }
    }
    public static void SetAllSlotsParent(this List<Inventory> inventories, RectTransform value) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.SetAllSlotsParent(value);
          }
        }
      }
    }
    /// <summary>
    /// Passes value and types to each enabled inventory's SetOfTypeOrEmptySlotsParent, in
    /// processOrder.
    /// </summary>
    public static void SetAllOfTypeOrEmptySlotsParents(this List<Inventory> inventories, RectTransform value, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.SetOfTypeOrEmptySlotsParent(value, types);
          }
        }
      }
    }
    public static void ResetAllSlotsParents(this Inventory[] inventories) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.ResetAllSlotsParents();
          }
        }
      }
    }
    public static void SetAllSlotsParent(this Inventory[] inventories, RectTransform value) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.SetAllSlotsParent(value);
          }
        }
      }
    }
    public static void SetAllOfTypeOrEmptySlotsParents(this Inventory[] inventories, RectTransform value, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories.SortByProcessOrder()) {
          if (inventory.IsValidAndEnabled()) {
            inventory.SetOfTypeOrEmptySlotsParent(value, types);
          }
        }
      }
    }

    /// <summary>
    /// The icon-colour methods skip only null entries and do not sort. Disabled inventories are
    /// recoloured too, and the order follows the array.
    /// </summary>
    internal static void SetAllIconColors(this Inventory[] inventories, Color value) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.SetAllSlotIconColors(value);
        }
      }
    }
    /// <summary>
    /// Forwards value to each non-null inventory's MultiplyAllSlotIconColors.
    /// </summary>
    internal static void MultiplyAllIconColors(this Inventory[] inventories, Color value) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.MultiplyAllSlotIconColors(value);
        }
      }
    }
    internal static void ResetAllIconColors(this Inventory[] inventories) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.ResetAllSlotIconColors();
        }
      }
    }

    internal static void SetAllIconColors(this List<Inventory> inventories, Color value) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.SetAllSlotIconColors(value);
        }
      }
    }
    internal static void MultiplyAllIconColors(this List<Inventory> inventories, Color value) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.MultiplyAllSlotIconColors(value);
        }
      }
    }
    internal static void ResetAllIconColors(this List<Inventory> inventories) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.ResetAllSlotIconColors();
        }
      }
    }

    /// <summary>
    /// Forwards value and types to each non-null inventory; the reset variant below calls
    /// ResetAllSlotsOfTypesIconColors instead.
    /// </summary>
    internal static void SetAllSlotsContainingTypesIconColors(this Inventory[] inventories, Color value, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.SetAllSlotsContainingTypesIconColors(value, types);
        }
      }
    }
    internal static void MultiplyAllSlotsContainingTypesIconColors(this Inventory[] inventories, Color value, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.MultiplyAllSlotsContainingTypesIconColors(value, types);
        }
      }
    }
    internal static void ResetAllSlotsContainingTypesIconColors(this Inventory[] inventories, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.ResetAllSlotsOfTypesIconColors(types);
        }
      }
    }

    internal static void SetAllSlotsContainingTypesIconColors(this List<Inventory> inventories, Color value, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.SetAllSlotsContainingTypesIconColors(value, types);
        }
      }
    }
    internal static void MultiplyAllSlotsContainingTypesIconColors(this List<Inventory> inventories, Color value, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.MultiplyAllSlotsContainingTypesIconColors(value, types);
        }
      }
    }
    internal static void ResetAllSlotsContainingTypesIconColors(this List<Inventory> inventories, params ItemType[] types) {
      if (!inventories.IsNullOrEmpty()) {
        foreach (var inventory in inventories) {
          if (inventory != null)
            inventory.ResetAllSlotsOfTypesIconColors(types);
        }
      }
    }

    /// <summary>
    /// Returns null rather than an empty list when there are no inventories. Otherwise it builds
    /// one Inventory.Data per entry in list order, passing null entries to the Data constructor as
    /// they are.
    /// </summary>
    internal static List<Inventory.Data> GenerateData(this List<Inventory> inventories) {
      if (!inventories.IsNullOrEmpty()) {
        var data = new List<Inventory.Data>();
        inventories.ForEach(inventory => data.Add(new Inventory.Data(inventory)));
        return data;
      }
      else
        return null;
    }
    /// <summary>
    /// Each saved entry is applied to every inventory that data.Equals accepts, so one entry can
    /// reach several inventories and an entry matching none is ignored. Disabled inventories are
    /// included. Nothing happens if either list is null or empty.
    /// </summary>
    internal static void ApplyData(this List<Inventory> inventories, List<Inventory.Data> inventoriesData) {
      if (!inventories.IsNullOrEmpty() && !inventoriesData.IsNullOrEmpty()) {
        foreach (var data in inventoriesData) {
          foreach (var inventory in inventories) {
            if (data.Equals(inventory))
              data.Apply(inventory);
          }
        }
      }
    }
  }
}

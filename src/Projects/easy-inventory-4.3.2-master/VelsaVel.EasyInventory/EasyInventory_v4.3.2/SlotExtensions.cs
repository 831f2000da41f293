/*
 * Extension helpers for single slots and for arrays and lists of slots. They cover emptiness
 * tests, batch icon colouring, summed capacity, visibility filtering, reparenting and conversion
 * to and from saved item data. Every collection helper first checks the collection with
 * IsNullOrEmpty and, when that check fails, does nothing or returns false, 0, null or an empty
 * list. The colour helpers also skip null entries, while the others call into each entry directly.
 * GenerateItemData and ApplyItemData pair slots with data by list position, so both sides must
 * keep the same order.
 */
using System.Collections.Generic;
using VelsaVel.Utilities;
using UnityEngine;

namespace VelsaVel.EasyInventory
{
    public static class SlotExtensions
    {
        /// <summary>
        /// A missing slot counts as empty, just like one whose item is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty(this Slot slot) => slot == null || slot.Item.IsNullOrEmpty();
        /// <summary>
        /// Needs more than one item, so Split leaves both halves non-empty: 2 becomes 1 and 1.
        /// </summary>
        public static bool IsSplitable(this Slot slot) => slot != null && !slot.Item.IsNullOrEmpty() && slot.Item.Count > 1;

        // Checks to see if this a list of slots has any empty slot.
        public static bool IsAnyEmpty<T>(this List<T> slots) where T : Slot
        {
            // Has Free Slot
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    // Null entries count as empty, so a list containing a null reports a free
                    // slot.
                    if (s.IsNullOrEmpty())
                    {
                        return true;
                    }
                }
            }

            // Slot isn't empty
            return false;
        }
        // Checks to see if we have a free slot in some form.
        // Free metric is decided via if the slot is empty or if the item id was found in the slot.
        public static bool IsAnyEmptyOrContaining<T>(this List<T> slots, int itemID) where T : Slot
        {
            // Has Free Slot
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    // Stops at the first empty slot or the first one holding the ID. A full stack
                    // of that ID still counts, so a true result does not guarantee room.
                    if (s.IsNullOrEmpty() || (s.Item != null && s.Item.ID.Equals(itemID)))
                    {
                        return true;
                    }
                }
            }

            // Slot isn't empty
            return false;
        }

        // Set Color///
        internal static void SetAllIconColors(this Slot[] slots, Color value)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    if (s != null)
                    {
                        s.SetIconColor(value);
                    }
                }
            }
        }
        internal static void MultiplyAllIconColors(this Slot[] slots, Color value)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    if (s != null)
                    {
                        s.MultiplyIconColor(value);
                    }
                }
            }
        }
        internal static void ResetAllIconColors(this Slot[] slots)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    if (s != null)
                    {
                        s.ResetIconColor();
                    }
                }
            }
        }

        /// <summary>
        /// These List overloads mirror the array versions above, including the skipping of null
        /// entries.
        /// </summary>
        internal static void SetAllIconColors(this List<Slot> slots, Color value)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    if (s != null)
                    {
                        s.SetIconColor(value);
                    }
                }
            }
        }
        internal static void MultiplyAllIconColors(this List<Slot> slots, Color value)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    if (s != null)
                    {
                        s.MultiplyIconColor(value);
                    }
                }
            }
        }
        internal static void ResetAllIconColors(this List<Slot> slots)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    if (s != null)
                    {
                        s.ResetIconColor();
                    }
                }
            }
        }

        // Capacity///
        public static int CapacityForIgnoreSupported<T>(this List<T> slots, int itemID) where T : Slot
        {
            int capacity = 0;

            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    // Sums the room in each slot without support filtering. Two empty slots with
                    // MaxStackable 10 plus one holding 7 of the ID give 10 + 10 + 3 = 23; slots
                    // holding other items add 0.
                    capacity += s.CapacityForIgnoreSupported(itemID);
                }
            }

            return capacity;
        }

        // Visibility/Setters///
        // Removes slots that are not visible from the given list.
        public static List<Slot> RemoveAllNotVisible(this List<Slot> slots)
        {
            // Builds a new list and leaves the input unchanged.
            var visibleSlots = new List<Slot>();

            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    if (s.IsVisible)
                    {
                        visibleSlots.Add(s);
                    }
                }
            }

            return visibleSlots;
        }

        public static void ResetAllSlotsParents(this List<Slot> slots)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    // Slots with a static parent ignore this, as they ignore SetParent.
                    s.ResetParent();
                }
            }
        }
        public static void SetAllSlotsParent(this List<Slot> slots, RectTransform value)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    s.SetParent(value);
                }
            }
        }
        public static void SetAllSlotsParent(this List<Slot> slots, Transform value)
        {
            if (!slots.IsNullOrEmpty())
            {
                foreach (Slot s in slots)
                {
                    s.SetParent(value);
                }
            }
        }

        // Data///
        internal static List<Item.Data> GenerateItemData(this List<Slot> slots)
        {
            // Returns null, not an empty list, for a null or empty input.
            if (!slots.IsNullOrEmpty())
            {
                var data = new List<Item.Data>();

                // Adds one entry per slot, empty ones included, so the indices line up with
                // ApplyItemData.
                slots.ForEach((slot) => { data.Add(slot.GetData()); });

                return data;
            }

            return null;
        }
        internal static void ApplyItemData(this List<Slot> slots, List<Item.Data> itemData)
        {
            if (!slots.IsNullOrEmpty() && !itemData.IsNullOrEmpty())
            {
                // Pairs slots and data by index and stops at the shorter list; any extra slots
                // keep their current items.
                for (int i = 0; i < slots.Count && i < itemData.Count; i++)
                {
                    slots[i].ApplyData(itemData[i]);
                }
            }
        }
    }
}

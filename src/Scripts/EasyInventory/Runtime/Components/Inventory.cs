/*
 * A MonoBehaviour that groups Slot components into one inventory and runs item operations over
 * them: adding, forced adding, removing, counting, moving between slots, discarding, and bulk
 * parent or icon-color changes. The slot list is built lazily the first time Slots is read,
 * merging Inspector-assigned slots with child slots and initializing each one with this inventory.
 * Awake fills in a default unique name, then registers with the scene and with InventoriesManager,
 * which saves and loads through the nested Data class; OnDestroy deregisters. Most operations
 * choose target slots through the GET_SLOTS helpers, whose ordering decides which slots are filled
 * first.
 */
using VelsaVel.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelsaVel.EasyInventory
{
    public class Inventory : MonoBehaviour
    {
        #region INSPECTOR_VARIABLES
        [Tooltip("The unique name of this inventory. Mainly used for saving/loading data.")]
        [SerializeField] private string uniqueNameIdentifier = defaultName;

        [Tooltip("The order in which this inventory will be processed compared to other inventories.\nTypically used to ensure certain inventory slots show up first when setting the parent.")]
        [SerializeField] internal int processOrder = 0;

        [Space(2)]
        [Tooltip("Does this inventory start active? If not, this game object will be disabled in Start.")]
        [SerializeField] private bool startsActive = true;

        [Space(10)]
        [Tooltip("When there is an attempt to use an item, if it is a special type that matches a special slot in this inventory (ItemType Weapon with Slot supporting only Weapon), should the item be moved back and forth between the special/main slots?")]
        [SerializeField] private bool useItemCanMoveItem = true;

        [Space(8)]
        [Tooltip("Should this inventory attempt to locate slots in its hierarchy children?")]
        [SerializeField] private bool findSlotsInChildren = true;

        [Tooltip("Any custom slots that should be included ")]
        [SerializeField] protected List<Slot> slots = new List<Slot>();
        #endregion

        /// <summary>
        /// Default value of uniqueNameIdentifier; NameCheck treats an identifier still equal to it
        /// as unset and builds a name from it.
        /// </summary>
        private const string defaultName = "inventory-";
        /// <summary>
        /// Set once the lazy build in Slots has run; until then the slots list holds only the
        /// Inspector-assigned entries.
        /// </summary>
        protected bool slotsInitialized;
        public string UniqueNameIdentifier { get { return uniqueNameIdentifier; } set { uniqueNameIdentifier = value; } }

        /// <summary>
        /// On first access, adds every Slot found in children (inactive ones included) that is not
        /// already listed, then calls Initialize(this) on each slot once. Because the flag then
        /// stays set, slots added to the hierarchy later are not picked up.
        /// </summary>
        protected List<Slot> Slots
        {
            get
            {
                if (!slotsInitialized)
                {
                    if (findSlotsInChildren)
                        foreach (var temp in this.GetComponentsInChildren<Slot>(true))
                            if (temp != null && !slots.Contains(temp))
                                slots.Add(temp);

                    slots.ForEach(slot => { slot.Initialize(this); });
                    slotsInitialized = true;
                }

                return slots;
            }
        }

        public int SlotsCount => Slots.Count;

        public virtual bool Enabled => enabled;

        /// <summary>
        /// Called by OnItemUsed with the ID of the used item; null means no listener.
        /// </summary>
        public Action<int> onItemUsed = null;

        /// <summary>
        /// Serializable snapshot that pairs an inventory's unique name with the item data of its
        /// slots, in Slots order. A Data built from a null instance keeps both fields null.
        /// </summary>
        [Serializable]
        public class Data
        {
            private string uniqueNameIdentifier;
            private List<Item.Data> slotItemsData;

            public Data(Inventory instance)
            {
                if (instance != null)
                {
                    uniqueNameIdentifier = instance.uniqueNameIdentifier;
                    slotItemsData = instance.Slots.GenerateItemData();
                }
            }

            public void Apply(Inventory instance)
            {
                if (instance != null)
                    instance.Slots.ApplyItemData(slotItemsData);
            }

            /// <summary>
            /// Matches on unique name only; InventoriesManager.ApplyData relies on this to pair
            /// saved entries with live inventories.
            /// </summary>
            public bool Equals(Inventory instance)
            {
                return instance != null && instance.uniqueNameIdentifier.Equals(this.uniqueNameIdentifier);
            }
        }

        /// <summary>
        /// NameCheck runs before registration so the inventory is registered under its final name.
        /// When the name is the default, NameCheck also triggers the lazy slot build by reading
        /// Slots.
        /// </summary>
        protected virtual void Awake()
        {
            NameCheck();
            InitializeRegistration();
        }

        protected void InitializeRegistration()
        {
            // Scene registration happens only when the object belongs to a BaseScene, while the
            // global registry is always joined.
            BaseScene baseScene = gameObject.TryGetBaseScene();
            if (baseScene != null)
                baseScene.RegisterInventory(this);

            InventoriesManager.Register(this);
        }

        /// <summary>
        /// Example: an object named Chest with three slots and the default name ends up as
        /// inventory-Chest-3.
        /// </summary>
        protected void NameCheck()
        {
            if (uniqueNameIdentifier.Equals(defaultName))
                uniqueNameIdentifier = uniqueNameIdentifier + this.gameObject.name + "-" + Slots.Count;
        }

        /// <summary>
        /// Deactivation waits until Start, after Awake has registered the inventory, so an
        /// inventory that starts inactive still appears in the registry and in saved data.
        /// </summary>
        protected virtual void Start()
        {
            DisableCheck();
        }

        protected void DisableCheck()
        {
            if (!startsActive)
                gameObject.SetActive(false);
        }

        protected virtual void OnDestroy()
        {
            InventoriesManager.Deregister(this);
        }

        /// <summary>
        /// Expects the slot to hold an item; listeners receive only that item's ID.
        /// </summary>
        internal virtual void OnItemUsed(Slot slot)
        {
            onItemUsed?.Invoke(slot.Item.ID);
        }

        /// <summary>
        /// Moves the slot's item to a better-fitting slot in this inventory and returns true after
        /// the first move, merge or swap. A general slot (SupportsAllTypes) looks for visible slots
        /// typed for the item that have room; if isExternalSlot is true and none exist, it falls
        /// back to any slot with room. A special slot looks for any slot with room. Nothing happens
        /// when useItemCanMoveItem is off or the slot is empty.
        /// </summary>
        public virtual bool TryMoveLocal(Slot slot, bool isExternalSlot = false)
        {
            if (useItemCanMoveItem)
                if (!slot.IsNullOrEmpty())
                {
                    List<Slot> sameTypeSlots;
                    if (slot.SupportsAllTypes)
                    {
                        sameTypeSlots = GetAvailableSlotsExplicitlyOfType(slot.Item.ID, slot.Item.Details.Types.ToArray());
                        sameTypeSlots = sameTypeSlots.RemoveAllNotVisible();
                        if (isExternalSlot && sameTypeSlots.Count < 1)
                            sameTypeSlots = GetAvailableSlots(slot.Item.ID);
                    }
                    else
                        sameTypeSlots = GetAvailableSlots(slot.Item.ID);

                    if (sameTypeSlots.Count > 0)
                    {
                        foreach (var s in sameTypeSlots)
                            if (s != null && !s.Equals(slot) && s.IsVisible)
                            {
                                // An empty target takes the whole item and the source is cleared.
                                // Otherwise AddCount merges as much as fits and the source keeps
                                // the rest: moving 7 items onto a stack with room for 5 leaves 2
                                // behind.
                                if (s.IsNullOrEmpty())
                                {
                                    s.UpdateTo(slot);
                                    slot.Clear();
                                    return true;
                                }
                                else
                                {
                                    int itemCount = slot.Item.Count;
                                    s.AddCount(slot.Item.ID, ref itemCount);
                                    slot.SetCount(itemCount);
                                    return true;
                                }
                            }
                    }
                    else
                    {
                        // No slot has room, so fall back to any slot typed for the item, whatever
                        // its capacity, and swap contents with the first visible candidate other
                        // than the source.
                        sameTypeSlots = GetSlotsExplicitlyOfType(slot.Item.Details.Types.ToArray());
                        if (sameTypeSlots.Count > 0)
                        {
                            foreach (var s in sameTypeSlots)
                            {
                                if (s != null && !s.Equals(slot) && s.IsVisible)
                                {
                                    // Keeps the target's item before it is overwritten so the
                                    // source can receive it.
                                    Item temp = s.Item;
                                    s.UpdateTo(slot);
                                    slot.UpdateTo(temp, true);
                                    return true;
                                }
                            }
                        }
                    }
                }

            return false;
        }
        #region FULL_CHECK
        /// <summary>
        /// Null slots never count as free, so an inventory with no slots reports full.
        /// </summary>
        public bool IsFull()
        {
            foreach (Slot s in Slots)
                if (s != null && s.IsNullOrEmpty())
                    return false;

            return true;
        }
        #endregion

        #region CAPACITY
        public int CapacityFor(int itemID)
        {
            int capacity = 0;
            foreach (Slot s in Slots)
            {
                if (s != null)
                    capacity += s.CapacityFor(itemID);
            }
            return capacity;
        }
        #endregion

        #region ADD_ADD_RANDOMLY_FORCE_ADD
        /// <summary>
        /// Fills slots in GetAvailableSlots order (explicitly supporting slots, then stacks of the
        /// same item, then the rest) and stops when count reaches zero. Whatever does not fit stays
        /// in count for the caller.
        /// </summary>
        public virtual void Add(int itemID, ref int count)
        {
            foreach (Slot s in GetAvailableSlots(itemID))
            {
                if (s != null)
                {
                    s.AddCount(itemID, ref count);
                    if (count <= 0)
                        break;
                }
            }
        }

        /// <summary>
        /// Works like Add but visits the slots with room in random order, so the priority for
        /// explicit slots and existing stacks does not apply.
        /// </summary>
        public virtual void AddRandomly(int itemID, ref int count)
        {
            foreach (Slot s in GetAvailableSlots(itemID).RandomizeElementsOrder())
            {
                if (s != null)
                {
                    s.AddCount(itemID, ref count);
                    if (count <= 0)
                        break;
                }
            }
        }

        /// <summary>
        /// After a normal Add, any leftover is forced in by walking slots in list order: each
        /// occupied slot has its whole stack discarded at discardPosition, then the item is added
        /// there. Example: 10 items with room for 6 leaves 4, so the first slot is discarded and
        /// refilled, and this repeats until count reaches zero or the slots run out.
        /// </summary>
        public virtual void ForceAdd(int itemID, int count, Vector3 discardPosition)
        {
            Add(itemID, ref count);
            if (count > 0)
            {
                for (int i = 0; i < Slots.Count; i++)
                {
                    if (!Slots[i].IsNullOrEmpty())
                        Slots[i].Discard(discardPosition, Slots[i].Item.Count, true);

                    Slots[i].AddCount(itemID, ref count);
                    if (count <= 0)
                        break;
                }
            }
        }
        #endregion

        #region REMOVE_CLEAR
        /// <summary>
        /// Takes from stacks of the item in Slots order until count reaches zero. A count still
        /// above zero afterwards means the inventory held fewer items than requested.
        /// </summary>
        public virtual void Remove(int itemID, ref int count)
        {
            foreach (Slot s in GetSlotsContaining(itemID))
                if (s != null)
                {
                    s.RemoveCount(ref count);
                    if (count <= 0)
                        break;
                }
        }

        /// <summary>
        /// Empties each occupied slot by calling RemoveCount with its full count rather than
        /// discarding it at a position.
        /// </summary>
        public virtual void Clear()
        {
            foreach (Slot s in Slots)
                if (!s.IsNullOrEmpty())
                {
                    int toRemoveCount = s.Item.Count;
                    s.RemoveCount(ref toRemoveCount);
                }
        }

        public void DiscardAll(Vector3 position, bool playAudio = true)
        {
            foreach (Slot s in Slots)
                s.DiscardAll(position, playAudio);
        }

        /// <summary>
        /// Each slot is checked against every given ID, and the GameObjects produced by the
        /// discards are collected into one list.
        /// </summary>
        public List<GameObject> DiscardAll(Vector3 position, params int[] itemIDs)
        {
            List<GameObject> discarded = new List<GameObject>();
            foreach (Slot s in Slots)
                foreach (var itemID in itemIDs)
                    if (s.Contains(itemID)) 
                        discarded.AddAll(s.DiscardAll(position, true));

            return discarded;
        }
        #endregion

        #region CONTAINS_COUNT
        public bool Contains(int itemID)
        {
            return ContainsCount(itemID) > 0;
        }

        /// <summary>
        /// Sums stack counts over every slot holding the item, so stacks of 3 and 4 give 7.
        /// </summary>
        public int ContainsCount(int itemID)
        {
            int count = 0;
            foreach (Slot s in GetSlotsContaining(itemID))
            {
                if (s != null && !s.Item.IsNullOrEmpty())
                    count += s.Item.Count;
            }
            return count;
        }

        public bool ContainsAnyOfTypes(params ItemType[] types)
        {
            return ContainsAnyOfTypesCount(types) > 0;
        }

        /// <summary>
        /// Counts items, not slots: each occupied slot whose item matches any of the types adds its
        /// whole stack.
        /// </summary>
        public int ContainsAnyOfTypesCount(params ItemType[] types)
        {
            int count = 0;
            foreach (Slot s in Slots)
            {
                if (!s.IsNullOrEmpty() 
                    && s.Item.Details.IsAnyType(types))
                    count += s.Item.Count;
            }
            return count;
        }
        #endregion

        #region GET_SLOTS
        internal List<Slot> GetAllSlots()
        {
            return Slots;
        }

        /// <summary>
        /// Collects slots with room for the item, then orders them in two passes. The stable
        /// OrderByDescending on a bool puts slots already holding the same item first and keeps the
        /// existing slot order within each group.
        /// </summary>
        protected List<Slot> GetAvailableSlots(int itemID)
        {
            List<Slot> result = new List<Slot>();
            foreach (Slot s in Slots)
                if (s != null && s.CapacityFor(itemID) > 0)
                {
                    result.Add(s);
                }

            result = result.OrderByDescending(slot => !slot.IsNullOrEmpty() && slot.Item.ID.Equals(itemID)).ToList();

            // Moves each explicitly supporting slot to index 0. The slots before it shift right,
            // so each slot is still examined once, and the explicit slots end up at the front in
            // reverse scan order. Example: [A, B*, C, D*], where * marks explicit, becomes [D*,
            // B*, A, C].
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i] != null && result[i].IsExplicitlySupported(itemID))
                {
                    Slot temp = result[i];
                    result.RemoveAt(i);
                    result.Insert(0, temp);
                }
            }

            return result;
        }

        /// <summary>
        /// The result is grouped by ID in the order given, then by slot order; a slot is listed
        /// once for each matching ID.
        /// </summary>
        internal List<Slot> GetSlotsContaining(params int[] itemIDs)
        {
            List<Slot> result = new List<Slot>();
            foreach (var itemID in itemIDs)
                foreach (Slot s in Slots)
                    if (s != null && !s.Item.IsNullOrEmpty())
                        if (s.Item.ID.Equals(itemID))
                            result.Add(s);
            return result;
        }

        /// <summary>
        /// Keeps available slots that are type-restricted (or flagged swappable like explicit) and
        /// support one of the given types, preserving GetAvailableSlots priority within each type.
        /// A slot supporting several of the types is listed once per type.
        /// </summary>
        internal List<Slot> GetAvailableSlotsExplicitlyOfType(int itemID, params ItemType[] itemTypes)
        {
            List<Slot> available = GetAvailableSlots(itemID), result = new List<Slot>();
            foreach (ItemType type in itemTypes)
                foreach (Slot s in available)
                    if (s != null)
                    {
                        if (!s.SupportsAllTypes || s.IsSwappableLikeExplicit)
                            if (s.IsSupported(type))
                                result.Add(s);
                    }

            return result;
        }

        /// <summary>
        /// Uses the same filter as GetAvailableSlotsExplicitlyOfType but over all slots and
        /// ignoring capacity, which is what lets TryMoveLocal swap into a full typed slot.
        /// </summary>
        internal List<Slot> GetSlotsExplicitlyOfType(params ItemType[] itemTypes)
        {
            List<Slot> result = new List<Slot>();
            foreach (ItemType type in itemTypes)
                foreach (Slot s in Slots)
                    if (s != null)
                    {
                        if (!s.SupportsAllTypes || s.IsSwappableLikeExplicit)
                            if (s.IsSupported(type))
                                result.Add(s);
                    }

            return result;
        }

        internal List<Slot> GetSlotsContainingAnyOfTypes(params ItemType[] itemTypes)
        {
            List<Slot> result = new List<Slot>();

            foreach (Slot s in Slots)
                if (!s.IsNullOrEmpty() && s.Item.Details.IsAnyType(itemTypes))
                    result.Add(s);

            return result;
        }

        /// <summary>
        /// Selects empty slots together with slots holding an item of any of the given types; an
        /// empty types array selects nothing. The type-based parent and icon-color helpers below
        /// work on this selection.
        /// </summary>
        internal List<Slot> GetSlotsContainingTypeOrEmpty(params ItemType[] itemTypes)
        {
            List<Slot> result = new List<Slot>();

            foreach(ItemType type in itemTypes)
                foreach (Slot s in Slots)
                    if (s.IsNullOrEmpty() || (!s.Item.IsNullOrEmpty() && s.Item.Details.IsAnyType(itemTypes)))
                        result.Add(s);

            return result;
        }
        #endregion

        #region SET_PARENT
        /// <summary>
        /// These helpers pass the lazily built Slots list to list extension methods, so calling one
        /// can also trigger the slot build.
        /// </summary>
        public void ResetAllSlotsParents()
        {
            Slots.ResetAllSlotsParents();
        }

        public void SetAllSlotsParent(RectTransform value)
        {
            Slots.SetAllSlotsParent(value);
        }

        public void SetAllSlotsParent(Transform value)
        {
            Slots.SetAllSlotsParent(value);
        }

        /// <summary>
        /// Empty slots are selected alongside matching ones, so they move to the new parent too.
        /// </summary>
        public void SetOfTypeOrEmptySlotsParent(RectTransform value, params ItemType[] types)
        {
            GetSlotsContainingTypeOrEmpty(types).SetAllSlotsParent(value);
        }
        #endregion

        #region SET_ICON_COLORS
        internal void SetAllSlotIconColors(Color value)
        {
            Slots.SetAllIconColors(value);
        }

        internal void MultiplyAllSlotIconColors(Color value)
        {
            Slots.MultiplyAllIconColors(value);
        }

        internal void ResetAllSlotIconColors()
        {
            Slots.ResetAllIconColors();
        }
        internal void SetAllSlotsContainingTypesIconColors(Color value, params ItemType[] types)
        {
            GetSlotsContainingTypeOrEmpty(types).SetAllIconColors(value);
        }
        internal void MultiplyAllSlotsContainingTypesIconColors(Color value, params ItemType[] types)
        {
            GetSlotsContainingTypeOrEmpty(types).MultiplyAllIconColors(value);
        }
        internal void ResetAllSlotsOfTypesIconColors(params ItemType[] types)
        {
            GetSlotsContainingTypeOrEmpty(types).ResetAllIconColors();
        }
        #endregion

        #region SOUNDS
        /// <summary>
        /// Static forwarders to ItemSettingsManager, letting callers trigger inventory sounds
        /// through Inventory without referring to the settings manager.
        /// </summary>
        public static void PlayEquipAudio()
        {
            ItemSettingsManager.PlayEquipAudio();
        }

        public static void PlayDiscardAudio()
        {
            ItemSettingsManager.PlayDiscardAudio();
        }

        public static void PlayErrorAudio()
        {
            ItemSettingsManager.PlayErrorAudio();
        }

        public static void PlayUseItemAudio(ItemDetails itemDetails)
        {
            ItemSettingsManager.TryPlayUseItemAudio(itemDetails);
        }
        #endregion
    }
}

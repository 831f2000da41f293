/*
 * Runs the player's inventory panel as a singleton. Awake stores the component in a static field,
 * subscribes to input actions, hides the panel after 0.1 s and polls equipment and achievements
 * every 0.1 s. Most static members forward to that instance's child Inventory components and
 * return false, 0 or null when no instance exists. PlayerInventoryInstance panels register here so
 * that discard, split, use and drag-drop decisions also consider whether any of them is visible or
 * under the pointer. Equipped items are cached by the poll, so the IsEquiped queries can lag one
 * tick behind the slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using MEC;
using UnityEngine;
using UnityEngine.InputSystem;
using static VelsaVel.EasyInventory.ItemExtensions;
using static Player;

public class PlayerInventory : BasicUI
{
    /// <summary>
    /// False before the singleton is set, and false for a destroyed one, since Unity's overloaded
    /// null test treats it as null.
    /// </summary>
    public static bool IsActiveAndVisible => instance != null && instance.IsVisible;

    /// <summary>
    /// Fills the cache with child Inventory components, including inactive ones, sorted by
    /// SortByProcessOrder. The refill happens whenever the cache is null or empty, so a hierarchy
    /// without inventories is searched again on every access.
    /// </summary>
    protected Inventory[] SafeInventories
    {
        get
        {
            if (inventories.IsNullOrEmpty())
            {
                inventories = GetComponentsInChildren<Inventory>(true).SortByProcessOrder().ToArray();
            }

            return inventories;
        }
    }
    /// <summary>
    /// Feeds IsPointerOverAnyInventory, so a pointer over an active registered panel counts as
    /// being over an inventory and keeps a dragged item from being dropped.
    /// </summary>
    private bool IsAnyInstanceRestrictingDiscard
    {
        get
        {
            foreach (var instance in instances)
            {
                if (instance != null && instance.IsActiveAndContainsPointer)
                {
                    return true;
                }
            }

            return false;
        }
    }
    /// <summary>
    /// Unlike the other two loops, this one falls back to this panel's own visibility, so it is
    /// true if the main panel or any registered panel is shown.
    /// </summary>
    private bool IsAnyInstanceVisible
    {
        get
        {
            foreach (var instance in instances)
            {
                if (instance != null && instance.IsVisible)
                {
                    return true;
                }
            }
            return IsVisible;
        }
    }
    /// <summary>
    /// Hidden instances never restrict. Only a visible one that disallows using items through
    /// interact input blocks the use action.
    /// </summary>
    private bool IsAnyInstanceRestrictingUseItem
    {
        get
        {
            foreach (var instance in instances)
            {
                if (instance != null && instance.IsVisible && !instance.MayItemsBeUsedViaInteractInput)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A zero id or a zero count adds a random item instead, with an integer count from 1 to 16,
    /// because the upper bound is exclusive. Example: AddItemButton(0, 5) ignores the 5.
    /// </summary>
    protected void AddItemButton(int id, int count)
    {
        if (count == 0 || id == 0)
        {
            Add(ItemDatabase.GetRandomItem().ID, UnityEngine.Random.Range(1, 17));
            return;
        }
        Add(id, count);
    }

    protected override void Awake()
    {
        // Assigned before base.Awake. A later PlayerInventory's Awake would replace it, and
        // nothing here clears it.
        instance = this;

        base.Awake();
        // LateStart hides the panel after a 0.1 s delay, and because of SetActive's override this
        // deactivates the whole GameObject.
        Invoke(nameof(LateStart), 0.1f);

        // Equipment caching and achievement checks are polled rather than event-driven. The first
        // run comes after 0.1 s, and until then the Equiped* properties return null.
        InvokeRepeating(nameof(SlowUpdate), 0.1f, 0.1f);

        // Every subscription made here is removed in OnDestroy with the same method group. Adding
        // a handler needs both sides.
        InputManager.UI.Actions.Inventory.performed += OnInventoryInputDown;

        InputManager.Mouse.Actions.LeftButton.performed += OnLeftMouseButtonDown;
        InputManager.Mouse.Actions.LeftButton.canceled += OnLeftMouseButtonUp;

        InputManager.Inventory.Actions.Discard.performed += OnDiscardInputDown;
        InputManager.Inventory.Actions.Split.performed += OnSplitInputDown;
        InputManager.Inventory.Actions.Use.performed += OnUseInputDown;
    }
    /// <summary>
    /// Called by name through Invoke, so the nameof reference must follow any rename.
    /// </summary>
    protected void LateStart()
    {
        SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        InputManager.UI.Actions.Inventory.performed -= OnInventoryInputDown;

        InputManager.Mouse.Actions.LeftButton.performed -= OnLeftMouseButtonDown;
        InputManager.Mouse.Actions.LeftButton.canceled -= OnLeftMouseButtonUp;

        InputManager.Inventory.Actions.Discard.performed -= OnDiscardInputDown;
        InputManager.Inventory.Actions.Split.performed -= OnSplitInputDown;
        InputManager.Inventory.Actions.Use.performed -= OnUseInputDown;
    }

    private void OnInventoryInputDown(InputAction.CallbackContext obj)
    {
        // The toggle needs IsAllowed (the allowed flag, the base rules and a closed DogMenu) and a
        // valid UI input event.
        if (IsAllowed && InputManager.UI.IsInputEventValid)
        {
            SetActive(!IsVisible);
            UseCurrentInputEvent();
        }
    }
    protected override void OnValidExitInputDown()
    {
        // Base exit handling runs first. The panel then closes and consumes the event only if it
        // is visible.
        base.OnValidExitInputDown();

        if (IsVisible && InputManager.UI.IsInputEventValid)
        {
            SetActive(false);
            UseCurrentInputEvent();
        }
    }

    private void OnLeftMouseButtonDown(InputAction.CallbackContext obj)
    {
        // Each left-button press starts a drag-drop check. Button release does nothing.
        ActiveMoveItemCheck();
    }
    private void OnLeftMouseButtonUp(InputAction.CallbackContext obj)
    {

    }

    private void OnDiscardInputDown(InputAction.CallbackContext obj)
    {
        // Discards one item from the active slot at the player's Position whenever any panel is
        // visible. The pointer position is not checked.
        if (IsAnyInstanceVisible)
        {
            SlotsManager.DiscardActiveSlot(Position, 1);
        }
    }

    private void OnSplitInputDown(InputAction.CallbackContext obj)
    {
        if (IsAnyInstanceVisible)
        {
            SlotsManager.SplitActiveSlot();
        }
    }
    private void OnUseInputDown(InputAction.CallbackContext obj)
    {
        // Use needs at least one visible panel, and no visible registered panel may forbid use
        // through interact input.
        if (IsAnyInstanceVisible && !IsAnyInstanceRestrictingUseItem)
        {
            SlotsManager.TryUseActiveSlot(Position);
        }
    }
    /// <summary>
    /// MEC's SingletonBehavior.Abort does not start a new check while the previous handle is still
    /// running. Together with the 0.025 s wait in the coroutine, this ignores clicks that come in
    /// rapid succession.
    /// </summary>
    private void ActiveMoveItemCheck()
    {
        activeMoveItemCheckHandle = Timing.RunCoroutineSingleton(ActiveMoveItemCheckWork(),
            activeMoveItemCheckHandle, SingletonBehavior.Abort);
    }


    /// <summary>
    /// Singleton used by every static member. Most of them do nothing, or return a default, when it
    /// is null.
    /// </summary>
    private static PlayerInventory instance;

    [SerializeField]
    private RectTransform playerRect;
    [SerializeField]
    private RectTransform[] inventoryRects;
    protected Inventory[] inventories;

    [NonSerialized]
    protected CoroutineHandle activeMoveItemCheckHandle;

    /// <summary>
    /// True if any active inventory rect holds the pointer. Otherwise the result comes from the
    /// registered panels.
    /// </summary>
    private bool IsPointerOverAnyInventory
    {
        get
        {
            foreach (var rect in inventoryRects)
            {
                if (rect != null && rect.gameObject.activeInHierarchy && rect.ContainsPointer())
                {
                    return true;
                }
            }
            return IsAnyInstanceRestrictingDiscard;
        }
    }
    private bool IsPointerOverPlayerPreview => playerRect.ContainsPointer();

    /// <summary>
    /// The allowed flag set through SetAllowedDirectly gates only the inventory toggle input.
    /// </summary>
    protected override bool IsAllowed => allowed && base.IsAllowed && !DogMenu.IsActive;

    /// <summary>
    /// With a dragged item, a visible main panel and the pointer over the preview, the item is
    /// used. If no panel is visible, or the pointer is outside every inventory area, one item is
    /// dropped instead. Example: panel visible, pointer over empty screen and no registered panel
    /// under it gives Drop(slot, 1). A pointer over an inventory does nothing here.
    /// </summary>
    private IEnumerator<float> ActiveMoveItemCheckWork()
    {
        if (!SlotsManager.ActiveMoveItem.IsNullOrEmpty())
        {
            if (IsVisible && IsPointerOverPlayerPreview)
            {
                SlotsManager.ActiveMoveItemSlot.TryUse(Position);
            }
            else if (!IsAnyInstanceVisible || !IsPointerOverAnyInventory)
            {
                Drop(SlotsManager.ActiveMoveItemSlot, 1);
            }
        }

        // Keeps the coroutine alive briefly so that the singleton Abort rule can debounce clicks.
        yield return Timing.WaitForSeconds(0.025f);
    }

    public override void SetActive(bool value)
    {
        // Base state comes first, then the GameObject itself is toggled, so a hidden panel is
        // fully inactive.
        base.SetActive(value);
        gameObject.SetActiveSafe(value);
    }
    public static void SetAllowedDirectly(bool value)
    {
        // Does nothing when no singleton exists, so a value set before Awake is lost.
        if (instance != null)
        {
            instance.allowed = value;
        }
    }

    public static void OnGameCompletedCheck()
    {
        // Contains returns false without an instance, so the flag cannot be set in that case.
        if (Contains(ItemNameID.GreenApple))
        {
            StatsAndAchievements.getInstance.beatGameWithGodApple = true;
        }
    }
    public static void OnPlayerEnterWater()
    {
        if (instance != null)
        {
            instance.OnPlayerEnterWaterInternal();
        }
    }
    /// <summary>
    /// Handles each non-empty slot whose item is Extinguishable. It plays extinguish audio keyed by
    /// the slot's instance ID, then walks the Linked entries that are valid and support
    /// Extinguishable. The first match replaces the slot content, scaling by the stack. Each later
    /// match adds linked.Value items elsewhere, without scaling. Example: 3 items and a first match
    /// with Value 2 give 6 of the linked ID; a second match with Value 1 adds 1 more.
    /// </summary>
    private void OnPlayerEnterWaterInternal()
    {
        foreach (var slot in SafeInventories.GetAllSlots())
        {
            if (!slot.IsNullOrEmpty() && slot.Item.Details.IsType(ItemType.Extinguishable))
            {
                ItemSettingsManager.TryPlayExtinguishItemAudio(slot.Item.Details,
                    slot.GetInstanceID().ToString(), Position);
                // Counts only matching linked entries, so invalid or unsupported entries never
                // take the replacement role.
                var i = 0;
                foreach (var linked in slot.Item.Details.Linked)
                {
                    if (linked.IsValid() && linked.IsDependantTypeSupported(ItemType.Extinguishable))
                    {
                        if (i == 0)
                        {
                            slot.UpdateTo(new Item(linked.ID, slot.Item.Count * linked.Value), true);
                        }
                        else
                        {
                            Add(linked.ID, linked.Value);
                        }
                        i++;
                    }
                }
            }
        }
    }
    public static void OnPlayerDeath()
    {
        if (instance != null)
        {
            instance.OnPlayerDeathInternal();
        }
    }
    private void OnPlayerDeathInternal()
    {
        // Only the first inventory in process order is emptied on death. Items of type
        // DontDiscardOnDeath stay, and every other stack is discarded whole at the player's
        // Position.
        foreach (var slot in SafeInventories[0].GetAllSlots())
        {
            if (!slot.IsNullOrEmpty() && !slot.Item.Details.IsType((ItemType.DontDiscardOnDeath)))
            {
                slot.DiscardAll(Position, true);
            }
        }
    }
    public static void OnItemConsumed(ItemDetails details)
    {
        if (instance != null)
        {
            instance.OnItemConsumedInternal(details);
        }
    }
    private void OnItemConsumedInternal(ItemDetails details)
    {
        // Stores the Time.time of the last bacon and egg consumptions for the breakfast check, so
        // only the most recent of each counts.
        if (details.NameID.Equals(ItemNameID.CookedBacon))
        {
            consumedBaconTimestamp = Time.time;
        }
        if (details.NameID.EqualsAny(ItemNameID.CookedToucanEgg))
        {
            consumedEggsTimestamp = Time.time;
        }
        if (details.NameID.EqualsAny(ItemNameID.IncubatedMysteriousEgg))
        {
            // Spawns the item prefab with that database ID at the player's Position. The returned
            // object is not used.
            _ = ItemDatabase.InstantiateItemPrefab(396, Position);
        }

        // Runs after every consumption, because either food can complete the pair.
        instance.BaconAndEggsAchievementCheck();
    }

    private void SlowUpdate()
    {
        EquipedItemCheck();
        AchievementCheck();
    }
    private void EquipedItemCheck()
    {
        // Stores the item in the first slot explicitly of each equipment type. An empty item is
        // kept as is, and the static properties turn it into null.
        equipedHeadItem = GetFirstSlotOfExplicitType(ItemType.Head).Item;
        equipedFaceItem = GetFirstSlotOfExplicitType(ItemType.Face).Item;
        equipedBodyItem = GetFirstSlotOfExplicitType(ItemType.Body).Item;
        equipedWeaponItem = GetFirstSlotOfExplicitType(ItemType.Weapon).Item;
        equipedToolItem = GetFirstSlotOfExplicitType(ItemType.Tool).Item;
    }
    /// <summary>
    /// Flags are only ever set to true, never reset here, and they are rechecked on every 0.1 s
    /// tick.
    /// </summary>
    private void AchievementCheck()
    {
        if (ContainsAll(118, 136, 196, 287, 386))
        {
            StatsAndAchievements.getInstance.hasAllAppleTypes = true;
        }
        if (AreAllEquiped(ItemNameID.MinersHelmet, ItemNameID.ModernLantern, ItemNameID.Pickaxe))
        {
            StatsAndAchievements.getInstance.hasFullMinerGear = true;
        }
        if (ContainsAll(116, 200, 206))
        {
            StatsAndAchievements.getInstance.hadButterflies = true;
        }
        if (IsEquiped(ItemNameID.BoarSkinHat))
        {
            StatsAndAchievements.getInstance.gotBoarSkinHat = true;
        }
        if (IsEquiped(ItemNameID.SantaHat))
        {
            StatsAndAchievements.getInstance.wearingSantaHat = true;
        }
        // Either tribal head piece counts, but both the mace and the shield are required.
        if (IsAnyEquiped(ItemNameID.TribalHeadgear, ItemNameID.TribalMask) && AreAllEquiped(ItemNameID.TribalBoneMace, ItemNameID.TribalShield))
        {
            StatsAndAchievements.getInstance.wearingFullTribalGear = true;
        }
        if (IsEquiped(ItemNameID.GoldenHat) && CharacterCustomization.IsEliteDesign)
        {
            StatsAndAchievements.getInstance.elite = true;
        }
        if (AreAllEquiped(ItemNameID.RiceHat, ItemNameID.BambooSpikeStick))
        {
            StatsAndAchievements.getInstance.hasChineseGear = true;
        }
        if (AreAllEquiped(ItemNameID.GoldenHelmet, ItemNameID.GoldenShield, ItemNameID.GoldenSword))
        {
            StatsAndAchievements.getInstance.hasFullGoldGear = true;
        }
        // IsFull is true only when every inventory is full.
        if (IsAnyEquiped(ItemNameID.Backpack, ItemNameID.TravelPack, ItemNameID.StorageSack) && IsFull())
        {
            StatsAndAchievements.getInstance.inventoryAndBackpackFull = true;
        }
        if (IsEquiped(ItemNameID.TribalMask) && IsAnyEquiped(ItemNameID.Slasher, ItemNameID.Tomahawk))
        {
            StatsAndAchievements.getInstance.dressedUpInSpookyGear = true;
        }
    }
    private void BaconAndEggsAchievementCheck()
    {
        // The -1 start values mark "never eaten", so both foods must have been eaten. Time.time is
        // in seconds, so the 10 compares seconds. Example: bacon at 100 s and eggs at 105 s are 5
        // apart.
        if (consumedBaconTimestamp > 0f && consumedEggsTimestamp > 0f
            && MathExtras.WithinDistance(consumedBaconTimestamp, consumedEggsTimestamp, 10))
        {
            StatsAndAchievements.getInstance.ateDefaultBreakfast = true;
        }
    }

    /// <summary>
    /// Registered extra panels. They are only added, never removed here, and the loops skip entries
    /// that compare to null.
    /// </summary>
    private readonly List<PlayerInventoryInstance> instances = new();
    private bool allowed = true;

    private Item equipedHeadItem;
    private Item equipedFaceItem;
    private Item equipedBodyItem;
    private Item equipedWeaponItem;
    private Item equipedToolItem;

    /// <summary>
    /// Negative sentinel, kept apart from any real Time.time value, which is never negative.
    /// </summary>
    private float consumedBaconTimestamp = -1f;
    private float consumedEggsTimestamp = -1f;

    /// <summary>
    /// An empty cached item is reported as null, so callers only need one test.
    /// </summary>
    internal static Item EquipedHeadItem =>
        instance == null || instance.equipedHeadItem.IsNullOrEmpty() ? null : instance.equipedHeadItem;
    internal static Item EquipedFaceItem =>
        instance == null || instance.equipedFaceItem.IsNullOrEmpty() ? null : instance.equipedFaceItem;
    internal static Item EquipedBodyItem =>
        instance == null || instance.equipedBodyItem.IsNullOrEmpty() ? null : instance.equipedBodyItem;
    internal static Item EquipedWeaponItem =>
        instance == null || instance.equipedWeaponItem.IsNullOrEmpty() ? null : instance.equipedWeaponItem;
    internal static Item EquipedToolItem =>
        instance == null || instance.equipedToolItem.IsNullOrEmpty() ? null : instance.equipedToolItem;

    /// <summary>
    /// Null, duplicate and early registrations are ignored. An instance that registers before this
    /// Awake is not kept.
    /// </summary>
    public static void Register(PlayerInventoryInstance instance)
    {
        if (instance != null && PlayerInventory.instance != null && !PlayerInventory.instance.instances.Contains(instance))
        {
            PlayerInventory.instance.instances.Add(instance);
        }
    }
    public static bool IsFull()
    {
        return instance != null && instance.SafeInventories.AreAllFull();
    }
    /// <summary>
    /// Without an instance, 0 is returned, meaning no room.
    /// </summary>
    public static int CapacityFor(int itemID)
    {
        if (instance != null)
        {
            return instance.SafeInventories.CapacityFor(itemID);
        }

        return 0;
    }
    /// <summary>
    /// Sums the value of the five cached equipped items, and an empty slot adds 0. Example: head 2
    /// and weapon 5 give 7.
    /// </summary>
    public static float GetAllEquipedItemValues(ItemValueType type)
    {
        var values = 0f;
        if (instance != null)
        {
            values += EquipedHeadItem != null ? EquipedHeadItem.Details.GetValue(type) : 0;
            values += EquipedFaceItem != null ? EquipedFaceItem.Details.GetValue(type) : 0;
            values += EquipedBodyItem != null ? EquipedBodyItem.Details.GetValue(type) : 0;
            values += EquipedWeaponItem != null ? EquipedWeaponItem.Details.GetValue(type) : 0;
            values += EquipedToolItem != null ? EquipedToolItem.Details.GetValue(type) : 0;
        }
        return values;
    }
    /// <summary>
    /// Adds each ApplyValuesWhileInInventory slot's value multiplied by its stack size. Example: 7
    /// equipped plus a slot with value 0.5 and count 4 gives 9.
    /// </summary>
    public static float GetAllAppliedItemValues(ItemValueType type)
    {
        var values = GetAllEquipedItemValues(type);

        if (instance != null)
        {
            foreach (var slot in GetAllSlotsContainingAnyOfItemTypes(ItemType.ApplyValuesWhileInInventory))
            {
                if (!slot.IsNullOrEmpty())
                {
                    values += slot.Item.Details.GetValue(type) * slot.Item.Count;
                }
            }
        }
        return values;
    }
    public static List<Slot> GetAllSlotsContainingAnyOfItemTypes(params ItemType[] types)
    {
        return instance.SafeInventories.GetSlotsContainingAnyOfTypes(types);
    }

    public static void Add(int itemID, int count)
    {
        if (instance != null)
        {
            instance.SafeInventories.AddToFirstAvailable(itemID, count, Position);
        }
    }
    public static void Remove(int itemID, int count)
    {
        if (instance != null)
        {
            instance.SafeInventories.RemoveFromFirstAvailable(itemID, count);
        }
    }

    /// <summary>
    /// The slot count is set after Drop so that it picks up the decremented item count. Example: a
    /// stack of 5 dropping 1 discards 1 and sets the slot to 4.
    /// </summary>
    public static void Drop(Slot slot, int count)
    {
        if (slot != null && !slot.Item.IsNullOrEmpty())
        {
            Drop(slot.Item, count);
            slot.SetCount(slot.Item.Count);
        }
    }
    /// <summary>
    /// At most the stack size is discarded at the player's Position, and then count is subtracted
    /// from the item.
    /// </summary>
    public static void Drop(Item item, int count)
    {
        if (!item.IsNullOrEmpty())
        {
            Item.Discard(item.Details.ID, Mathf.Min(item.Count, count), Position, true);
            item.Count -= count;
        }
    }
    public static void Clear()
    {
        if (instance != null)
        {
            instance.SafeInventories.Clear();
        }
    }

    /// <summary>
    /// The ItemNameID overloads cast to the numeric item ID and forward to the int versions.
    /// </summary>
    public static bool Contains(ItemNameID nameID)
    {
        return Contains((int)nameID);
    }
    public static bool Contains(int itemID)
    {
        return instance != null && instance.SafeInventories.Contains(itemID);
    }
    public static bool ContainsAny(params ItemNameID[] nameIDs)
    {
        // The conversion keeps the array order one-to-one with the names.
        var itemIDs = new int[nameIDs.Length];
        for (var i = 0; i < nameIDs.Length; i++)
        {
            itemIDs[i] = (int)nameIDs[i];
        }
        return ContainsAny(itemIDs);
    }
    public static bool ContainsAny(params int[] itemIDs)
    {
        return instance != null && instance.SafeInventories.ContainsAny(itemIDs);
    }
    public static bool ContainsAll(params ItemNameID[] nameIDs)
    {
        var itemIDs = new int[nameIDs.Length];
        for (var i = 0; i < nameIDs.Length; i++)
        {
            itemIDs[i] = (int)nameIDs[i];
        }
        return ContainsAll(itemIDs);
    }
    public static bool ContainsAll(params int[] itemIDs)
    {
        return instance != null && instance.SafeInventories.ContainsAll(itemIDs);
    }
    public static int ContainsCount(int itemID)
    {
        return instance == null ? 0 : instance.SafeInventories.ContainsCount(itemID);
    }
    public static bool ContainsAnyOfType(params ItemType[] types)
    {
        return instance != null && instance.SafeInventories.ContainsAnyOfTypes(types);
    }
    public static int ContainsAnyOfTypesCount(params ItemType[] types)
    {
        return instance == null ? 0 : instance.SafeInventories.ContainsAnyOfTypesCount(types);
    }
    public static bool ContainsAnyWeapons()
    {
        return ContainsAnyOfType(ItemType.Weapon);
    }

    /// <summary>
    /// Returns false with no instance or an empty list, and stops at the first match.
    /// </summary>
    public static bool IsAnyEquiped(params ItemNameID[] items)
    {
        if (instance != null)
        {
            foreach (var nameID in items)
            {
                if (IsEquiped(nameID))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The Raw variants count the slots directly, using the item's own types from ItemDatabase, so
    /// they do not wait for the 0.1 s cache refresh.
    /// </summary>
    public static bool IsEquipedRaw(ItemNameID itemID)
    {
        return instance != null && instance.EquipedCount((int)itemID) > 0;
    }
    public static bool IsEquipedRaw(ItemNameID itemID, ItemType equipSlotType)
    {
        return instance != null && instance.EquipedCount((int)itemID, equipSlotType) > 0;
    }
    /// <summary>
    /// Reads the cached items, so the result can be up to one tick stale.
    /// </summary>
    public static bool IsEquiped(ItemNameID itemID)
    {
        return IsEquipedHead(itemID)
            || IsEquipedFace(itemID)
            || IsEquipedBody(itemID)
            || IsEquipedWeapon(itemID)
            || IsEquipedTool(itemID);
    }
    public static bool IsEquipedHead(ItemNameID itemID)
    {
        return EquipedHeadItem.TryGetItemNameID() == itemID;
    }
    public static bool IsEquipedFace(ItemNameID itemID)
    {
        return EquipedFaceItem.TryGetItemNameID() == itemID;
    }
    public static bool IsEquipedBody(ItemNameID itemID)
    {
        return EquipedBodyItem.TryGetItemNameID() == itemID;
    }
    public static bool IsEquipedWeapon(ItemNameID itemID)
    {
        return EquipedWeaponItem.TryGetItemNameID() == itemID;
    }
    public static bool IsEquipedTool(ItemNameID itemID)
    {
        return EquipedToolItem.TryGetItemNameID() == itemID;
    }
    /// <summary>
    /// With an instance, an empty argument list yields true. Without an instance, the result is
    /// false.
    /// </summary>
    public static bool AreAllEquiped(params ItemNameID[] itemIDs)
    {
        if (instance != null)
        {
            foreach (var nameID in itemIDs)
            {
                if (!IsEquiped(nameID))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    private int EquipedCount(int itemID)
    {
        return SafeInventories.SlotsOfExplicitTypeContainsCount(itemID, ItemDatabase.GetItem(itemID).TypesAsArray);
    }
    private int EquipedCount(int itemID, ItemType customType)
    {
        return SafeInventories.SlotsOfExplicitTypeContainsCount(itemID, customType);
    }
    public static bool IsAnyEquiped(params ItemType[] types)
    {
        return instance != null && instance.EquipedCount(types) > 0;
    }
    private int EquipedCount(params ItemType[] types)
    {
        return SafeInventories.SlotsOfExplicitTypeContainsCount(types);
    }
    /// <summary>
    /// Returns null without an instance, which callers must test for.
    /// </summary>
    public static List<Slot> GetSlotsOfExplicitType(params ItemType[] types)
    {
        if (instance != null)
        {
            return instance.SafeInventories.GetSlotsExplicitlyOfType(types);
        }
        return null;
    }
    public static Slot GetFirstSlotOfExplicitType(ItemType type)
    {
        var slots = GetSlotsOfExplicitType(type);
        // Null both when no instance exists and when no slot has that explicit type.
        return !slots.IsNullOrEmpty() ? slots[0] : null;
    }
    public static bool DoesFirstSlotOfExplicitTypeContain(ItemType type, ItemNameID itemNameID)
    {
        return DoesFirstSlotOfExplicitTypeContain(type, (int)itemNameID);
    }
    public static bool DoesFirstSlotOfExplicitTypeContain(ItemType type, int itemID)
    {
        var slot = GetFirstSlotOfExplicitType(type);
        // Compares the numeric ID of the first such slot only, ignoring any later slots of the
        // same type.
        return slot != null && !slot.IsNullOrEmpty() && slot.Item.ID.Equals(itemID);
    }
    internal static Slot GetFirstSlotContaining(ItemNameID itemNameID)
    {
        return GetFirstSlotContaining((int)itemNameID);
    }
    internal static Slot GetFirstSlotContaining(int itemID)
    {
        if (instance != null)
        {
            var slots = instance.SafeInventories.GetSlotsContaining(itemID);
            // Takes the first slot in process order that holds the item.
            return !slots.IsNullOrEmpty() ? slots[0] : null;
        }
        return null;
    }
    /// <summary>
    /// removeCount is passed by reference, and the value left after RemoveCount is discarded.
    /// </summary>
    public static void RemoveEquiped(ItemType equipSlotType, int removeCount = 1)
    {
        var slot = GetFirstSlotOfExplicitType(equipSlotType);
        if (slot != null)
        {
            slot.RemoveCount(ref removeCount);
        }
    }
    /// <summary>
    /// These three parent setters use the cached inventories field directly, not SafeInventories,
    /// so they act on whatever an earlier SafeInventories access loaded.
    /// </summary>
    public static void ResetAllSlotsParents()
    {
        if (instance != null)
        {
            instance.inventories.ResetAllSlotsParents();
        }
    }
    public static void SetAllSlotParents(RectTransform value)
    {
        if (instance != null)
        {
            instance.inventories.SetAllSlotsParent(value);
        }
    }
    public static void SetOfTypeOrEmptySlotsParents(RectTransform value, params ItemType[] types)
    {
        if (instance != null)
        {
            instance.inventories.SetAllOfTypeOrEmptySlotsParents(value, types);
        }
    }
    /// <summary>
    /// The icon color helpers forward to every inventory's slots, either all slots or only those
    /// holding the given types.
    /// </summary>
    internal static void SetAllSlotIconColors(Color value)
    {
        if (instance != null)
        {
            instance.SafeInventories.SetAllIconColors(value);
        }
    }
    internal static void MultiplyAllSlotIconColors(Color value)
    {
        if (instance != null)
        {
            instance.SafeInventories.MultiplyAllIconColors(value);
        }
    }
    internal static void ResetAllSlotIconColors()
    {
        if (instance != null)
        {
            instance.SafeInventories.ResetAllIconColors();
        }
    }
    internal static void SetAllSlotsContainingTypesIconColors(Color value, params ItemType[] types)
    {
        if (instance != null)
        {
            instance.SafeInventories.SetAllSlotsContainingTypesIconColors(value, types);
        }
    }
    internal static void MultiplyAllSlotsContainingTypesIconColors(Color value, params ItemType[] types)
    {
        if (instance != null)
        {
            instance.SafeInventories.MultiplyAllSlotsContainingTypesIconColors(value, types);
        }
    }
    internal static void ResetAllSlotsContainingTypesIconColors(params ItemType[] types)
    {
        if (instance != null)
        {
            instance.SafeInventories.ResetAllSlotsContainingTypesIconColors(types);
        }
    }
}

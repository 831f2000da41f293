/*
 * Unity UI component that holds one Item and shows its icon and stack count. Awake collects
 * quick-move target slots and subscribes the interact and exit input actions to virtual handlers,
 * and OnDestroy unsubscribes them. Most properties forward straight to the held Item, so writes
 * change that shared object rather than a copy. Visuals are redrawn on enable and after
 * UseSlotItem or EmptySlot. Supports filters items by type tag when specificTypesOnly is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class Slot : MonoBehaviour
{
    [SerializeField]
    private Image slotIcon;
    [SerializeField]
    private Text slotCount;
    [SerializeField]
    private GameObject[] shiftSlotParents;
    /// <summary>
    /// Filled once by InitializeQuickMoveSlots from shiftSlotParents; a list that already has
    /// entries is left as it is.
    /// </summary>
    private List<Slot> shiftSlots = new List<Slot>();
    public bool shiftClickSwapsItems;
    public bool specificTypesOnly;
    [SerializeField]
    private ItemType[] supportedTypes;
    public bool playEquipAudio;
    /// <summary>
    /// Starts as an empty Item, which reports Null until an item is assigned.
    /// </summary>
    [SerializeField]
    private Item slotItem = new Item();
    public bool renderToolTip = true;
    public bool movable = true;
    public bool slotActive = true;

    [Space(10)]
    public bool storageSackSlot;
    public bool backpackSlot;
    public bool travelPackSlot;

    /// <summary>
    /// Cleared in OnDisable.
    /// </summary>
    private bool rendering;
    private float coolDown;

    private void Awake()
    {
        InitializeQuickMoveSlots();
        // These subscriptions are paired with removals in OnDestroy; without them, the input
        // actions would keep calling the handlers of destroyed slots.
        InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
        InputManager.System.Actions.Exit.performed += OnExitInputDown;
    }

    private void OnEnable()
    {
        RefreshSlotVisuals();
    }

    private void InitializeQuickMoveSlots()
    {
        if (shiftSlots.NullOrEmpty())
        {
            foreach (GameObject shiftSlotParent in shiftSlotParents)
            {
                if (shiftSlotParent != null)
                {
                    // Each parent adds its own Slot, if it has one, and then every child Slot
                    // returned by GetAllChildren; null parents and children without a Slot are
                    // skipped.
                    if (shiftSlotParent != null && shiftSlotParent.GetComponent<Slot>() != null) shiftSlots.Add(shiftSlotParent.GetComponent<Slot>());
                    foreach (GameObject child in shiftSlotParent.GetAllChildren())
                        if (child != null && child.GetComponent<Slot>() != null) shiftSlots.Add(child.GetComponent<Slot>());
                }
            }
        }
    }

    protected virtual void OnDestroy()
    {
        InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
        InputManager.System.Actions.Exit.performed -= OnExitInputDown;
    }

    /// <summary>
    /// Empty hooks for subclasses. The base class wires only interact and exit to them; the mouse
    /// hooks are not subscribed here.
    /// </summary>
    protected virtual void OnInteractInputDown(InputAction.CallbackContext obj)
    {
    }

    protected virtual void OnExitInputDown(InputAction.CallbackContext obj)
    {
    }

    protected virtual void OnLeftMouseInputDown(InputAction.CallbackContext obj)
    {
    }

    protected virtual void OnLeftMouseInputUp(InputAction.CallbackContext obj)
    {
    }

    protected virtual void OnRightMouseInputDown(InputAction.CallbackContext obj)
    {
    }

    protected virtual void OnRightMouseInputUp(InputAction.CallbackContext obj)
    {
    }

    private void RefreshSlotVisuals()
    {
        // The sprite is swapped only for a different, non-null icon, and the image is hidden when
        // the lookup returns null. Count text shows only for stacks above 1, so a single item or
        // an empty slot shows blank.
        if (itemIcon != null && slotIcon.sprite != itemIcon) slotIcon.sprite = itemIcon;
        slotIcon.EnabledSafe(itemIcon != null);
        slotCount.SetText(itemCount > 1 ? itemCount.ToString() : "");
    }

    public bool Supports(Item item)
    {
        // With specificTypesOnly off, every item is accepted. With it on, the item needs at least
        // one tag from supportedTypes, and an empty supportedTypes accepts nothing.
        if (!specificTypesOnly) return true;
        else
        {
            if (supportedTypes.Length > 0)
            {
                foreach (ItemType item2 in supportedTypes)
                    if (item.IsType(item2)) return true;
                return false;
            }
            else return false;
        }
    }

    private void OnDisable()
    {
        if (rendering) rendering = false;
    }

    #region Item Value Properties

    public Item item
    {
        get => slotItem;
        set
        {
            // Plays equip audio when enabled, but does not call RefreshSlotVisuals, so the icon
            // keeps its old state until one of the refreshing calls runs.
            if (playEquipAudio) AudioPlayer.PlayEquipAudio();
            slotItem = value;
        }
    }
    public float itemWorth
    {
        get => slotItem.itemWorth;
        set => slotItem.itemWorth = value;
    }
    public string itemName
    {
        get => slotItem.itemName;
        set => slotItem.itemName = value;
    }
    public int itemID
    {
        get => slotItem.itemID;
        set => slotItem.itemID = value;
    }
    public string itemDesc
    {
        get => slotItem.itemDesc;
        set => slotItem.itemDesc = value;
    }
    public string itemBonus
    {
        get => slotItem.itemBonus;
        set => slotItem.itemBonus = value;
    }
    public Sprite itemIcon => slotItem.itemIcon;
    public int itemDamage
    {
        get => slotItem.itemDamage;
        set => slotItem.itemDamage = value;
    }
    public int itemHealth
    {
        get => slotItem.itemHealth;
        set => slotItem.itemHealth = value;
    }
    public int itemHunger
    {
        get => slotItem.itemHunger;
        set => slotItem.itemHunger = value;
    }
    public int itemEnergy
    {
        get => slotItem.itemEnergy;
        set => slotItem.itemEnergy = value;
    }
    public int itemCount
    {
        get => slotItem.itemCount;
        set
        {
            slotItem.itemCount = value;
            // Count changes also play equip audio when playEquipAudio is set.
            if (playEquipAudio) AudioPlayer.PlayEquipAudio();
        }
    }
    public int timesUsed
    {
        get => slotItem.timesUsed;
        set => slotItem.timesUsed = value;
    }
    public ItemType[] itemTypes
    {
        get => slotItem.itemTypes;
        set => slotItem.itemTypes = value;
    }
    #endregion

    #region Item Type Properties

    /// <summary>
    /// Narrower than Item.Equipable: Face and Body tags are not included.
    /// </summary>
    public bool Equipable => IsType(ItemType.Head, ItemType.Tool, ItemType.Weapon);

    /// <summary>
    /// Omits Pill and Medical, which Item.Edible includes.
    /// </summary>
    public bool Edible => IsType(ItemType.Vegtable, ItemType.Slimy, ItemType.Pastry, ItemType.Meat, ItemType.Fruit);

    public bool Drinkable => IsType(ItemType.Drink);

    public bool Useful => slotItem.Useful;

    public bool Null => slotItem.Null;

    public string Tooltip => slotItem.Tooltip;

    #endregion

    #region Item Functions

    public void UseSlotItem()
    {
        // Use can clear the item when its count is at or below zero, so the icon and count are
        // redrawn afterwards.
        slotItem.Use();
        RefreshSlotVisuals();
    }

    public void EmptySlot()
    {
        slotItem.DestroyItem();
        RefreshSlotVisuals();
    }

    public bool IsType(params ItemType[] isThis)
    {
        return slotItem.IsType(isThis);
    }

    #endregion
}

/*
 * A UI inventory cell that holds one Item, draws its icon and count, and turns pointer and
 * selection input into slot interactions. Start hooks the global mouse left-button started and
 * canceled events and registers with SlotsManager; OnDestroy reverses both. Presses, releases and
 * OnInteract must pass a 250 ms throttle before they reach SlotsManager.OnSlotInteract. Selection
 * changes refresh the action icon and the tooltip. Every count or item change ends in
 * UpdateRenderers, so the visuals follow the data. Until Initialize supplies an Inventory, local
 * moves fail and items produced by a use are discarded instead of added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using VelsaVel.Utilities;

namespace VelsaVel.EasyInventory
{
    public partial class Slot : MonoBehaviour
    {
        #region Variables
        // Events
        public Action<Slot> onUseItem;

        // Serialized
        [Tooltip("Does this slot have a static parent? If true, this slot will ignore all Set Parent requests.\nThis is typically used for equip-slots in the main inventory so when other UI requests the slots, special ones can remain in the main inventory.")]
        [SerializeField] protected bool staticParent = false;
        /// <summary>
        /// Captured lazily from the first parent that InitializeRectInfo sees; ResetParent returns
        /// the slot here.
        /// </summary>
        protected RectTransform defaultRectParent;

        [Space(6f)]
        [Tooltip("Should this be selected on enable if there is nothing currently selected?")]
        [SerializeField] protected bool selectOnEnable = false;

        [Space(6f)]
        [SerializeField] protected Button button;

        [Space(2f)]
        [SerializeField] protected GameObject outlineGameObject;

        [Space(6f)]
        [SerializeField] protected Image itemIconImage;
        [SerializeField] protected TextMeshProUGUI itemCountText;

        [Space(4f)]
        [SerializeField] protected Image actionIconImage;
        [SerializeField] protected Sprite addSpriteIcon;
        [SerializeField] protected Sprite removeSpriteIcon;
        [SerializeField] protected Sprite swapSpriteIcon;

        [Tooltip("Should this item be treated as an explicit slot when attempting to move an item with 'Shift Click', etc.?")]
        [SerializeField] protected bool isSwappableLikeExplicit = false;

        // Non-Serialized
        protected Inventory inventory;

        /// <summary>
        /// Null marks an empty slot, and Clear sets it back to null. RemoveCount keeps the Item
        /// object even when its count reaches zero.
        /// </summary>
        protected Item item = null;
        protected bool isPointerOver = false;
        /// <summary>
        /// Starts at DateTime's default value, so the first interaction always clears the 250 ms
        /// throttle in SendOnSlotInteract.
        /// </summary>
        protected DateTime previousInteractionTime;
        /// <summary>
        /// Also drives BumpUpPosition: with the default y of 60, the slot rises 60 × 0.4 = 24
        /// units.
        /// </summary>
        protected Vector2 tooltipOffset = new Vector2(60f, 60f);
        #endregion

        #region Variables - Properties
        /// <summary>
        /// The item currently being carried, read from SlotsManager; OnSelect uses it to preview
        /// what a drop here would do.
        /// </summary>
        protected Item ActiveMoveItem => SlotsManager.ActiveMoveItem;
        /// <summary>
        /// Hides Component.transform so callers get the RectTransform; the 'as' cast yields null if
        /// the object has a plain Transform.
        /// </summary>
        public new RectTransform transform => base.transform as RectTransform;
        internal bool IsVisible => gameObject.activeInHierarchy;
        public Vector2 TooltipOffset => tooltipOffset;

        protected bool ShouldBeSelectedOnEnable
        {
            // Never true while the pointer is active. Otherwise it is true when selectOnEnable is
            // set and nothing active is selected, or when this slot is already the selection.
            get => !InputInfo.IsPointerActive && ((selectOnEnable && (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy)) || EventSystem.current.currentSelectedGameObject == gameObject);
        }

        public bool Interactable
        {
            get => button.interactable;
            // Writes only when a button exists and the value actually differs.
            set { if (button != null && button.interactable != value) { button.interactable = value; } }
        }

        protected bool IsSelected => EventSystem.current.currentSelectedGameObject == gameObject;

        public bool IsOutlineEnabled
        {
            get => outlineGameObject != null && outlineGameObject.activeSelf;
            // A missing outline object reads as disabled and ignores writes.
            set { if (outlineGameObject != null && outlineGameObject.activeSelf != value) { outlineGameObject.SetActive(value); } }
        }

        public bool SupportsAllTypes => allTypesSupported;
        public ItemType[] SupportedTypes { get => supportedTypes; }
        public bool IsSwappableLikeExplicit => isSwappableLikeExplicit;

        public Item Item => item;

        protected virtual string TooltipDisplay
        {
            // Virtual so subclasses can change the text; it is only reached from
            // TooltipVisibleCheck, after the slot is known to hold an item.
            get => Item.Details.TooltipDisplay;
        }

        /// <summary>
        /// A geometric test of the pointer against this rect, independent of the isPointerOver flag
        /// that the enter and exit events maintain.
        /// </summary>
        protected bool IsPointerOverRaw => RectTransformExtensions.ContainsPointer(transform);

        protected Color IconColor
        {
            get => itemIconImage != null ? itemIconImage.color : Color.clear;
            // Captures the original colour before the first write, so ResetIconColor can restore
            // it.
            set { InitializeOriginalIconColor(); if (itemIconImage != null) { itemIconImage.color = value; } }
        }

        protected Color TextColor
        {
            get => itemCountText != null ? itemCountText.color : Color.clear;
            set { InitializeOriginalTextColor(); if (itemCountText != null) { itemCountText.color = value; } }
        }

        protected bool CanDragInteract
        {
            // Every slot receives the global left-button events, so this limits drag handling to
            // the visible, draggable slot under the pointer.
            get => IsVisible && IsPointerOverRaw && draggable;
        }
        #endregion

        #region Functions - Initialization
        internal void Initialize(Inventory inventory)
        {
            this.inventory = inventory;
            // Each call adds another subscription, so calling Initialize twice makes OnItemUsed
            // run twice per use.
            onUseItem += inventory.OnItemUsed;
        }

        /// <summary>
        /// Hooks input first, then records the starting parent before anything can reparent the
        /// slot. It then clears any leftover action icon and finally registers with SlotsManager.
        /// </summary>
        protected virtual void Start()
        {
            RegisterInputCallbacks();
            InitializeRectInfo();
            SetActionIcon(null);
            SlotsManager.Register(this);
        }

        protected void RegisterInputCallbacks()
        {
            InputManager.Mouse.Actions.LeftButton.started += OnPointerDown;
            InputManager.Mouse.Actions.LeftButton.canceled += OnPointerUp;
        }

        protected void InitializeRectInfo()
        {
            if (defaultRectParent == null)
            {
                // Only the first parent is recorded, so later SetParent calls cannot overwrite the
                // home that ResetParent uses.
                defaultRectParent = transform.parent as RectTransform;
            }
        }

        protected virtual void OnEnable()
        {
            // Refreshes the visuals first, so a tooltip shown by the selection below reflects the
            // current item.
            UpdateRenderers();

            SelectOnEnableCheck();
        }

        protected void SelectOnEnableCheck()
        {
            if (ShouldBeSelectedOnEnable)
            {
                button.SetSelected(true);
            }
            // If the pointer already lies over the slot when it appears, this runs the select
            // logic so the action icon and tooltip show without waiting for an enter event.
            if (IsPointerOverRaw)
            {
                OnSelect(null);
            }
        }

        protected virtual void OnDisable()
        {
            // Clears the action icon, rechecks the tooltip and tells SlotsManager this slot is no
            // longer selected.
            OnDeselect(null);
        }

        protected virtual void OnDestroy()
        {
            SlotsManager.Deregister(this);

            DeregisterInputCallbacks();
        }

        protected void DeregisterInputCallbacks()
        {
            InputManager.Mouse.Actions.LeftButton.started -= OnPointerDown;
            InputManager.Mouse.Actions.LeftButton.canceled -= OnPointerUp;
        }

        /// <summary>
        /// Refreshes immediately rather than deferring to a later frame.
        /// </summary>
        public void SetRenderersDirty() => UpdateRenderers();

        protected void UpdateRenderers()
        {
            // Item Info//
            // Tooltip
            TooltipVisibleCheck();
            // Icon
            itemIconImage.sprite = !Item.IsNullOrEmpty() ? Item.Details.Icon : null;
            // An empty slot gets no sprite and a hidden image.
            itemIconImage.enabled = !Item.IsNullOrEmpty();

            // Text
            int itemCount = Item.IsNullOrEmpty() ? 0 : Item.Count;
            itemCountText.text = itemCount.ToString();
            // The number shows only for stacks above one. A count of 1 hides the text and 5 shows
            // "5"; an empty slot yields 0 and also hides it.
            itemCountText.enabled = itemCount > 1;
        }

        public void SetActionIcon(Action action)
        {
            // Only AddPlaceDown and Swap have icons; EmptyPlaceDown, PickUp and Invalid all clear
            // the icon.
            switch (action)
            {
                case Action.AddPlaceDown:
                    SetActionIcon(addSpriteIcon);
                    break;
                case Action.Swap:
                    SetActionIcon(swapSpriteIcon);
                    break;

                default:
                    SetActionIcon(null);
                    break;
            }
        }

        protected void SetActionIcon(Sprite value)
        {
            actionIconImage.sprite = value;
            // A null sprite also hides the image, so no blank box is drawn.
            actionIconImage.enabled = value != null;
        }

        public void TooltipVisibleCheck()
        {
            // The tooltip appears only for a visible, non-empty slot that is the EventSystem's
            // current selection; otherwise the tooltip anchored to this transform is hidden.
            if (IsVisible && !Item.IsNullOrEmpty() && IsSelected)
            {
                TooltipManager.ShowTooltip(TooltipDisplay, transform, tooltipOffset);
            }
            else
            {
                TooltipManager.HideTooltip(transform);
            }
        }

        internal void SetIconColor(Color value)
        {
            // Originals are captured before any write, so a later reset returns to the colours the
            // slot started with.
            InitializeOriginalIconColor();
            InitializeOriginalTextColor();

            IconColor = value;
            TextColor = value;
        }

        internal void MultiplyIconColor(Color value)
        {
            InitializeOriginalIconColor();
            InitializeOriginalTextColor();

            // Multiplies the stored originals, not the current colour, so repeated calls do not
            // compound: white times a half-alpha tint gives half alpha every time.
            IconColor = originalIconColor * value;
            TextColor = originalTextColor * value;
        }

        internal void ResetIconColor()
        {
            InitializeOriginalIconColor();
            InitializeOriginalTextColor();

            IconColor = originalIconColor;
            TextColor = originalTextColor;
        }

        protected void InitializeOriginalIconColor()
        {
            // Color.clear serves as the not-yet-captured marker; once a non-clear colour is
            // stored, later calls leave it unchanged.
            if (originalIconColor.Equals(Color.clear))
            {
                originalIconColor = IconColor;
            }
        }

        protected void InitializeOriginalTextColor()
        {
            if (originalTextColor.Equals(Color.clear))
            {
                originalTextColor = TextColor;
            }
        }
        #endregion

        #region Transformation/Position
        /// <summary>
        /// Moves onto another slot's world position.
        /// </summary>
        public void SetPosition(Slot targetPosition) => SetPosition(targetPosition.transform.position);
        public void SetPosition(Vector2 screenPosition)
        {
            transform.position = screenPosition;
            transform.SetAnchorsToCorners();
        }

        public void BumpUpPosition() => SetPosition(transform.position + new Vector3(0.0f, tooltipOffset.y * 0.4f, 0.0f));

        public void ResetParent() => SetParent(defaultRectParent);
        public void SetParent(RectTransform value)
        {
            // Slots with a static parent ignore all reparenting, including ResetParent.
            if (!staticParent)
            {
                // Records the current parent before it is replaced, so ResetParent can return
                // here.
                InitializeRectInfo();

                transform.SetParent(value);
            }
        }
        public void SetParent(Transform value)
        {
            if (!staticParent)
            {
                InitializeRectInfo();

                transform.SetParent(value);
            }
        }
        #endregion

        #region Management
        /// <summary>
        /// A public entry point that goes through the same throttle as pointer presses.
        /// </summary>
        public virtual void OnInteract() => SendOnSlotInteract();
        protected virtual void SendOnSlotInteract()
        {
            // Pointer-down and pointer-up both call this. A click released within 250 ms counts
            // once, while a press at 0 ms and a release at 400 ms count twice. Hidden slots are
            // ignored.
            if ((DateTime.Now - previousInteractionTime).TotalMilliseconds > 250 && IsVisible)
            {
                previousInteractionTime = DateTime.Now;

                SlotsManager.OnSlotInteract(this);
            }
        }

        public void OnPointerEnter(BaseEventData eventData)
        {
            // Makes the button the EventSystem selection, then runs OnSelect directly to update
            // the action icon, the tooltip and SlotsManager.
            button.Select();
            OnSelect(eventData);
            isPointerOver = true;
        }
        public void OnPointerExit(BaseEventData eventData)
        {
            // Clears the EventSystem selection only if this slot holds it, so leaving one slot
            // does not deselect another.
            if (EventSystem.current.currentSelectedGameObject == gameObject)
            {
                EventSystem.current.SetSelectedGameObject(null);
                button.OnDeselect(eventData);
            }
            OnDeselect(eventData);
            isPointerOver = false;
        }

        protected virtual void OnPointerDown(InputAction.CallbackContext obj)
        {
            // The callback fires for every press anywhere, so only the slot under the pointer
            // reacts.
            if (CanDragInteract)
            {
                SendOnSlotInteract();
            }
        }
        protected virtual void OnPointerUp(InputAction.CallbackContext obj)
        {
            if (CanDragInteract)
            {
                SendOnSlotInteract();
            }
        }
        public void OnSelect(BaseEventData eventData)
        {
            // While an item is carried, this previews what dropping it here would do.
            if (!ActiveMoveItem.IsNullOrEmpty())
            {
                SetActionIcon(GetAllowedAction(ActiveMoveItem));
            }

            TooltipVisibleCheck();

            SlotsManager.SetSelected(this);
        }
        public void OnDeselect(BaseEventData eventData)
        {
            SetActionIcon(null);

            TooltipVisibleCheck();

            SlotsManager.SetDeselected(this);
        }
        #endregion

        #region Modifications
        /// <summary>
        /// Tries two things in order: using a consumable through UseItemHandler, then moving the
        /// item elsewhere. If both fail, it plays the error sound. An empty slot returns false
        /// without any sound.
        /// </summary>
        public virtual bool TryUse(Vector3? discardPosition)
        {
            if (!Item.IsNullOrEmpty())
            {
                // Is a consumable that was used successfully.
                if (Item.Details.IsOfAnyConsumableType && UseItemHandler.TryUseItem(this))
                {
                    OnUse(discardPosition);
                    return true;
                }
                // Attempt to move if not used.
                else if (TryMove())
                {
                    return true;
                }

                Inventory.PlayErrorAudio();
                return false;
            }

            return false;
        }
        protected virtual void OnUse(Vector3? discardPosition)
        {
            // The audio, the use counter and the onUseItem subscribers all run before the item is
            // transformed or reduced.
            Inventory.PlayUseItemAudio(Item.Details);
            ++Item.TimesUsed;

            onUseItem?.Invoke(this);

            // The first linked entry replaces this slot's item, scaled by the current stack: 3
            // items linked to an entry with Value 2 become 6 of that ID, and UpdateTo plays the
            // equip sound. Later entries go to the inventory, and whatever doesn't fit is dropped
            // at discardPosition, or at Vector3.zero when it is null. With no linked entries,
            // nothing is replaced or consumed.
            if (Item.Details.IsType(ItemType.TransformToLinkedOnUse))
            {
                var items = Item.Details.Linked;
                for (int i = 0; i < items.Count; i++)
                {
                    if (i == 0)
                    {
                        UpdateTo(new Item(items[i].ID, items[i].Value * Item.Count));
                    }
                    else
                    {
                        if (inventory != null) // Add persistent item to the inventory.
                        {
                            int count = items[i].Value;

                            // After Add, count holds the amount that did not fit.
                            inventory.Add(items[i].ID, ref count);

                            if (count > 0) // Discard new items that didn't fit.
                            {
                                Discard(items[i].ID, count, discardPosition.GetValueOrDefault());
                            }
                        }
                        else // Discard new items since there is no inventory reference
                        {
                            Discard(items[i].ID, items[i].Value, discardPosition.GetValueOrDefault());
                        }
                    }
                }
            }
            else
            {
                // A use that doesn't transform consumes exactly one from the stack.
                int count = 1;
                RemoveCount(ref count);
            }

            TooltipVisibleCheck();
        }

        public bool TryMove()
        {
            // The owning inventory is tried before InventoriesManager tries the other enabled
            // inventories.
            if (TryMoveLocalInventory())
            {
                return true;
            }

            if (InventoriesManager.TryMoveAllEnabled(this, inventory))
            {
                return true;
            }

            return false;
        }
        public bool TryMoveLocalInventory()
        {
            if (inventory != null && inventory.TryMoveLocal(this))
            {
                Inventory.PlayEquipAudio();

                TooltipVisibleCheck();
                return true;
            }

            return false;
        }

        internal GameObject[] DiscardAll(Vector3 position, bool playAudio = true)
        {
            // Returns null for an empty slot; otherwise it discards the whole stack.
            return !Item.IsNullOrEmpty() ? Discard(position, Item.Count, playAudio) : null;
        }
        public GameObject[] Discard(Vector3 position, int count, bool playAudio = true)
        {
            if (!Item.IsNullOrEmpty())
            {
                // Clamps the request to what is held: asking for 10 with 4 held drops 4 and leaves
                // the slot at count 0.
                count = Mathf.Min(Item.Count, count);

                // Objects are spawned from the current item ID before RemoveCount lowers the
                // count.
                GameObject[] createdObjects = Discard(Item.ID, count, position, playAudio);
                RemoveCount(ref count);

                return createdObjects;
            }

            return null;
        }
        internal GameObject[] Discard(int itemID, int count, Vector3 position, bool playAudio = true)
        {
            // Spawns through Item.Discard without touching this slot's count.
            return Item.Discard(itemID, count, position, playAudio);
        }

        public void UpdateTo(Slot target, bool changeInventoryReference = false)
        {
            if (changeInventoryReference)
            {
                // Optionally adopts the target's inventory, so later local moves and use outputs
                // go there.
                inventory = target.inventory;
            }

            UpdateTo(target.item);
        }
        public void UpdateTo(Item target, bool playAudio = true)
        {
            if (playAudio)
            {
                // Plays the equip sound unless told not to; Clear and SetItem change the item
                // silently.
                Inventory.PlayEquipAudio();
            }

            item = target;

            TooltipVisibleCheck();
            UpdateRenderers();
        }

        public void Clear()
        {
            item = null;
            UpdateRenderers();
        }

        /// <summary>
        /// value is in-out: on return it holds the part that did not fit. With MaxStackable 10,
        /// Count 7 and value 5, the stack reaches 10 and value ends at 2.
        /// </summary>
        public void AddCount(int itemID, ref int value)
        {
            // Initialize
            if (Item.IsNullOrEmpty())
            {
                // An empty slot gets a fresh Item of the requested ID before counting.
                item = new Item(itemID);
            }

            // Increment
            if (!Item.IsNull())
            {
                int remainingMaxStack = Item.Details.MaxStackable - Item.Count;

                // Can Add All
                if (value <= remainingMaxStack)
                {
                    item.Count += value;
                    value = 0;
                }
                // Can Add Partial
                else
                {
                    Item.Count += remainingMaxStack;
                    value -= remainingMaxStack;
                }
            }

            UpdateRenderers();
        }
        /// <summary>
        /// value is in-out: on return it holds the part that could not be removed. With Count 3 and
        /// value 5, the stack drops to 0 and value ends at 2; the Item object stays rather than
        /// becoming null.
        /// </summary>
        public void RemoveCount(ref int value)
        {
            if (!Item.IsNullOrEmpty())
            {
                int totalCount = Item.Count;

                // Can Remove All
                if (value <= totalCount)
                {
                    Item.Count -= value;
                    value = 0;
                }
                // Can Remove Partial
                else
                {
                    Item.Count -= totalCount;
                    value -= totalCount;
                }
            }

            UpdateRenderers();
        }
        public void SetCount(int value)
        {
            // The value is not clamped to MaxStackable, and a null item leaves nothing to set.
            if (!Item.IsNull())
            {
                Item.Count = value;
            }

            UpdateRenderers();
        }

        public void SetItem(int itemID, int count)
        {
            // Replaces any previous item without audio or a support check.
            item = new Item(itemID, count);
            UpdateRenderers();
        }

        public void Split(Slot splitToSlot)
        {
            // Integer division gives the smaller half to the target: 5 splits into 2 there and 3
            // here. The target's previous contents are overwritten.
            int left = Item.Count / 2;
            int right = Item.Count - left;

            splitToSlot.SetItem(Item.ID, left);
            SetCount(right);
        }

        public bool Contains(int itemID)
        {
            // True only when the slot holds this ID with a positive count.
            return ContainsCount(itemID) > 0;
        }
        public int ContainsCount(int itemID)
        {
            if (!Item.IsNullOrEmpty())
            {
                if (Item.ID.Equals(itemID))
                {
                    return Item.Count;
                }
            }

            return 0;
        }

        // Capacity///
        // Retrieves the maximum amount that can be held in this slot for the specified Item ID at this moment.
        public int CapacityFor(int itemID)
        {
            // An unknown ID logs an error and reports zero capacity. An empty slot offers a full
            // stack only if it supports the item. A slot holding the same ID offers the room left,
            // with no support check: MaxStackable 20 with 15 held gives 5. Any other item gives 0.
            var item = ItemDatabase.GetItem(itemID);
            if (item == null)
            {
                Debug.LogError($"An invalid item with ID ({itemID}) was checked for capacity!");
                return 0;
            }

            // Slot is empty.
            if (Item.IsNullOrEmpty())
            {
                // Is explicitly supported, able to hold the max amount on an empty slot.
                if (IsSupported(item))
                {
                    return item.MaxStackable;
                }
                // Not supported, no capacity available.
                else
                {
                    return 0;
                }
            }
            // Contains the same item, return the amount that can be added for a max stack.
            else if (Item.ID.Equals(itemID))
            {
                return Item.Details.MaxStackable - Item.Count;
            }

            // We have no room.
            return 0;
        }
        // Retrieves the maximum amount that can be held in this slot for the specified Item ID at this moment.
        // Ignores supported items for checking via Capacity.
        public int CapacityForIgnoreSupported(int itemID)
        {
            var item = ItemDatabase.GetItem(itemID);

            // Unlike CapacityFor, an empty slot here always offers a full stack, whatever its
            // supported types.
            if (Item.IsNullOrEmpty())
            {
                return item.MaxStackable;
            }
            else if (Item.ID.Equals(itemID))
            {
                return Item.Details.MaxStackable - Item.Count;
            }

            // We have no room.
            return 0;
        }

        // Supported///
        // Checks to see if this slot supports the item that is being checked.
        public bool IsSupported(int itemID) => IsSupported(ItemDatabase.GetItem(itemID));
        /// <summary>
        /// All the IsSupported overloads funnel into the ItemDetails or ItemType checks below.
        /// </summary>
        public bool IsSupported(Item item) => IsSupported(item.Details);
        public bool IsSupported(ItemDetails item)
        {
            // allTypesSupported short-circuits, so supportedTypes only matters when it is false.
            return allTypesSupported || IsExplicitlySupported(item);
        }
        public bool IsSupported(ItemType itemType)
        {
            return allTypesSupported || supportedTypes.Contains(itemType);
        }

        // Explicitly checks if this slot supports the item that is being checked.
        // This will ignore item support in terms of 'SupportsAllTypes' and 'SupportsType'.
        public bool IsExplicitlySupported(int itemID) => IsExplicitlySupported(ItemDatabase.GetItem(itemID));
        public bool IsExplicitlySupported(ItemDetails item)
        {
            // Ignores allTypesSupported and consults supportedTypes alone; null details are never
            // supported.
            return (item != null && item.IsAnyType(supportedTypes));
        }
        #endregion

        #region Meta - Data
        /// <summary>
        /// A decision table for dropping incomingItem here. An empty slot takes a supported item as
        /// EmptyPlaceDown. An occupied slot with nothing incoming is PickUp, the same ID with room
        /// left is AddPlaceDown, any other supported item is Swap, and everything else is Invalid.
        /// A full stack of the same ID (20 of 20) therefore becomes Swap when supported.
        /// </summary>
        public Action GetAllowedAction(Item incomingItem)
        {
            // Is Empty, incoming item needs to have valid support for the slot that it is being placed into.
            if (Item.IsNullOrEmpty())
            {
                if (!incomingItem.IsNullOrEmpty() && IsSupported(incomingItem))
                {
                    return Action.EmptyPlaceDown;
                }

                return Action.Invalid;
            }
            // No Incoming Item, pick up the item we are holding.
            if (incomingItem.IsNullOrEmpty())
            {
                return Action.PickUp;
            }
            // We can increment the count since is the same item.
            else if (CapacityFor(incomingItem.ID) > 0)
            {
                return Action.AddPlaceDown;
            }
            // We can swap items since we support the item.
            else if (IsSupported(incomingItem))
            {
                return Action.Swap;
            }

            return Action.Invalid;
        }

        /// <summary>
        /// Snapshots the item for saving; ApplyItemData feeds these snapshots back in the same slot
        /// order.
        /// </summary>
        internal Item.Data GetData()
        {
            return new Item.Data(item);
        }
        internal void ApplyData(Item.Data data)
        {
            // Always builds a fresh Item, so applied data never shares an object with what the
            // slot held before.
            item = new Item();
            data.Apply(item);
            UpdateRenderers();
        }
        #endregion

        #region Types
        /// <summary>
        /// Inside Slot, the bare name Action means this enum. Action&lt;Slot&gt; on onUseItem still
        /// resolves to System.Action&lt;T&gt;, because this enum takes no type arguments.
        /// </summary>
        public enum Action
        {
            EmptyPlaceDown,
            AddPlaceDown,
            PickUp,
            Swap,
            Invalid
        }
        #endregion
    }
}

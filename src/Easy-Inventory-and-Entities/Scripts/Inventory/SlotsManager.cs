/*
 * Coordinates inventory slots for the scene. It holds the move slot, which carries a picked-up
 * item, tracks the selected slot, and decides what a click on a slot does. The instance is stored
 * in UIManagersHelper: most static members reach it through SafeInstance, which can spawn the
 * overlay prefab, while SetDeselected and Deregister use the plain Instance and do nothing before
 * one exists. Each frame, the move slot follows the mouse while the pointer is active and is
 * outlined otherwise. Clicks go through OnSlotInteract, which applies the action the target slot's
 * GetAllowedAction returns.
 */
using VelsaVel.Utilities;
using MEC;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VelsaVel.EasyInventory
{
    public class SlotsManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the Inspector; Update and every click path dereference it.
        /// </summary>
        [Space(10)]
        [SerializeField]
        private Slot activeMoveItemSlot;

        /// <summary>
        /// Slot the last successful click acted on; the non-pointer swap sends items back to it.
        /// </summary>
        private Slot lastInteractedSlot;

        private Slot selectedSlot;
        private Slot lastSelectedSlot;

        protected static SlotsManager Instance
        {
            get { return UIManagersHelper.slotsManagerInstance;}
            set {  UIManagersHelper.slotsManagerInstance = value; }
        }
        protected static SlotsManager SafeInstance
        {
            get { return UIManagersHelper.SlotsManagerSafeInstance; }
        }

        /// <summary>
        /// True while Shift is held on the current keyboard.
        /// </summary>
        protected static bool IsAutoMoveModifierActive
        {
            get { return UnityEngine.InputSystem.Keyboard.current.shiftKey.isPressed; }
        }
        public static Slot ActiveMoveItemSlot
        {
            get { return SafeInstance.activeMoveItemSlot; }
        }
        public static Item ActiveMoveItem
        {
            get {  return ActiveMoveItemSlot.Item; }
        }
        public static Slot SelectedSlot
        {
            get { return SafeInstance.selectedSlot; }
        }


        private void Awake()
        {
            SingletonCheck();
        }
        /// <summary>
        /// The first SlotsManager to wake claims the shared instance; any later one destroys only
        /// its own component.
        /// </summary>
        private void SingletonCheck()
        {
            if (Instance == null)
            {
                Instance = this;
                return;
            }
            if (Instance != this)
                Destroy(this);
        }
        private void Update()
        {
            UpdateActiveMoveItem();
        }
        /// <summary>
        /// Snaps the move slot to the mouse when it is not null-or-empty and the pointer is active;
        /// the outline shows only while it holds something and the pointer is inactive.
        /// </summary>
        private void UpdateActiveMoveItem()
        {
            if (!activeMoveItemSlot.IsNullOrEmpty() && InputInfo.IsPointerActive)
            {
                activeMoveItemSlot.SetPosition((Vector2)Input.mousePosition);
            }

            ActiveMoveItemSlot.IsOutlineEnabled = (!activeMoveItemSlot.IsNullOrEmpty()) && (!InputInfo.IsPointerActive);
        }

        public static void OnSlotInteract(Slot slot)
        {
            SafeInstance.OnSlotInteractInternal(slot);
        }
        /// <summary>
        /// With Shift held, a successful TryMove ends the call before any other action, and
        /// lastInteractedSlot keeps its old value.
        /// </summary>
        private void OnSlotInteractInternal(Slot slot)
        {
            if (slot != null)
            {
                if (IsAutoMoveModifierActive)
                    if (slot.TryMove())
                        return;
                switch (slot.GetAllowedAction(ActiveMoveItem))
                {
                    case Slot.Action.Swap:
                        {
                            // Pointer mode, or no earlier slot: the held and clicked items trade
                            // places, so the clicked slot's item ends up held.
                            if (InputInfo.IsPointerActive || lastInteractedSlot == null)
                            {
                                Item swapItemA = activeMoveItemSlot.Item;

                                activeMoveItemSlot.UpdateTo(slot, true);
                                slot.UpdateTo(swapItemA, true);
                            }
                            else
                            {
                                // Without the pointer, the clicked slot takes the held item, the
                                // earlier slot receives the clicked slot's old item, and nothing
                                // stays held.
                                Item swapItemA = slot.Item;

                                slot.UpdateTo(activeMoveItemSlot, false);
                                lastInteractedSlot.UpdateTo(swapItemA, true);
                                activeMoveItemSlot.Clear();
                            }
                            break;
                        }
                    case Slot.Action.EmptyPlaceDown:
                        {
                            slot.UpdateTo(activeMoveItemSlot, false);
                            activeMoveItemSlot.Clear();
                            break;
                        }
                    case Slot.Action.AddPlaceDown:
                        {
                            // AddCount receives the held count by reference, and the value it
                            // leaves is written back as the held count.
                            int count = activeMoveItemSlot.Item.Count;
                            slot.AddCount(activeMoveItemSlot.Item.ID, ref count);
                            activeMoveItemSlot.SetCount(count);
                            break;
                        }
                    case Slot.Action.PickUp:
                        {
                            activeMoveItemSlot.UpdateTo(slot, true);
                            slot.Clear();
                            break;
                        }
                    case Slot.Action.Invalid:
                        {
                            // Returns early, so an invalid click neither records the slot nor
                            // moves the held item.
                            Inventory.PlayErrorAudio();
                            return;
                        }
                }


                // After each valid action, the held item is placed over the clicked slot.
                lastInteractedSlot = slot;
                activeMoveItemSlot.SetPosition(slot);
            }
        }
        /// <summary>
        /// Keeps the previous selection in lastSelectedSlot, then checks whether the new slot's
        /// tooltip should show.
        /// </summary>
        public static void SetSelected(Slot slot)
        {
            SafeInstance.lastSelectedSlot = SafeInstance.selectedSlot;
            SafeInstance.selectedSlot = slot;

            slot.TooltipVisibleCheck();
        }
        /// <summary>
        /// Clears only when the given slot is the current selection, so a late deselect from
        /// another slot leaves a newer selection alone.
        /// </summary>
        public static void SetDeselected(Slot slot)
        {
            if (Instance != null)
                if (Instance.selectedSlot != null)
                    if (Instance.selectedSlot.Equals(slot))
                    {
                        Instance.lastSelectedSlot = slot;
                        Instance.selectedSlot = null;

                        TooltipManager.HideTooltip();
                    }
        }

        /// <summary>
        /// A held item takes priority over the selected slot; returns false when neither holds
        /// anything.
        /// </summary>
        public static bool TryUseActiveSlot(Vector3? discardPosition)
        {
            if (!ActiveMoveItemSlot.IsNullOrEmpty())
                return ActiveMoveItemSlot.TryUse(discardPosition);
            else if (!SelectedSlot.IsNullOrEmpty())
                return SelectedSlot.TryUse(discardPosition);
            return false;
        }
        /// <summary>
        /// Same priority as TryUseActiveSlot; when neither slot has an item, plays the error sound
        /// and returns null.
        /// </summary>
        public static GameObject[] DiscardActiveSlot(Vector3 discardPosition, int count = 1)
        {
            if (!ActiveMoveItemSlot.IsNullOrEmpty())
                return ActiveMoveItemSlot.Discard(discardPosition, count, true);
            else if (!SelectedSlot.IsNullOrEmpty())
                return SelectedSlot.Discard(discardPosition, count, true);
            Inventory.PlayErrorAudio();
            return null;
        }
        /// <summary>
        /// Splits the held stack into an empty selected slot, or splits the selected stack into the
        /// empty move slot and lifts it above that slot; any other combination plays the error
        /// sound.
        /// </summary>
        public static void SplitActiveSlot()
        {
            if (ActiveMoveItemSlot.IsSplitable() && SelectedSlot.IsNullOrEmpty())
            {
                ActiveMoveItemSlot.Split(SelectedSlot);
            }
            else if (SelectedSlot.IsSplitable() && ActiveMoveItemSlot.IsNullOrEmpty())
            {
                SelectedSlot.Split(ActiveMoveItemSlot);
                ActiveMoveItemSlot.SetPosition(SelectedSlot);
                ActiveMoveItemSlot.BumpUpPosition();
            }
            else
                Inventory.PlayErrorAudio();
        }

        /// <summary>
        /// Creates the manager if needed; nulls and duplicates are ignored.
        /// </summary>
        public static void Register(Slot slot)
        {
            SafeInstance.RegisterInternal(slot);
        }
        private void RegisterInternal(Slot slot)
        {
            if (slot != null && !registeredSlots.Contains(slot))
                registeredSlots.Add(slot);
        }
        /// <summary>
        /// Never creates a manager; it does nothing when none exists.
        /// </summary>
        public static void Deregister(Slot slot)
        {
            if (Instance != null)
                Instance.DeregisterInternal(slot);
        }
        private void DeregisterInternal(Slot slot)
        {
            if (slot != null && registeredSlots.Contains(slot))
                registeredSlots.Remove(slot);
        }

        private List<Slot> registeredSlots = new List<Slot>();
    }
}

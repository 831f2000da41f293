/*
 * Shows the shared player inventory's slots inside this panel while it is enabled. On enable it
 * registers with PlayerInventory. Once the scene has been loaded for over a second, it moves all
 * slots, or only matching and empty ones, under slotsBase and can dim the non-focused types. On
 * disable it moves the slots back and resets the colours.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using TMPro;

public class PlayerInventoryInstance : MonoBehaviour
{
    // -- Serialized fields
    [SerializeField] private RectTransform slotsBase;

    [Space(10)]
    [Tooltip("The bounds that prevent the pointer from clicking and discarding an item.")]
    [SerializeField] private RectTransform[] noDiscardBounds = new RectTransform[1];

    [Space(10)]
    [Tooltip("Should this instance only display certain types from the inventory? NOTE: All empty slots will be shown regardless of this setting.")]
    [SerializeField] protected bool onlyDisplaySpecifiedTypes;
    [SerializeField] protected ItemType[] types = new ItemType[0];

    [Space(10)]
    [Tooltip("Should this instance defocus/focus certain types of items? Usually used to show the entire inventory but highlight certain types.")]
    [SerializeField] protected bool highlightTypes;
    [Tooltip("These types will remain normal and all other types will be defocused.")]
    [SerializeField] protected ItemType[] focusTypes = new ItemType[0];
    [Space(4)]
    [SerializeField] protected Color defocusedColor = new(.5f, .5f, .5f, .5f);

    [Space(10)]
    [Tooltip("Should this instance allow items to be used/consumed via interact input? \nBASICALLY ADDED FOR SAM BECAUSE HE'S A HARD-BUM BUT I KNOW HE'S ACTUALLY SMART AND GOOD AT GAME DESIGN!")]
    [SerializeField] protected bool mayItemsBeUsedViaInteractInput;

    // -- Runtime fields
    // Properties
    internal bool MayItemsBeUsedViaInteractInput => mayItemsBeUsedViaInteractInput;
    public bool IsVisible => gameObject.activeInHierarchy;
    /// <summary>
    /// True only when the panel is active and the pointer lies inside one of the no-discard
    /// rectangles.
    /// </summary>
    public bool IsActiveAndContainsPointer => IsVisible && noDiscardBounds.AnyContainsPointer();
    /// <summary>
    /// Reparenting and colouring are skipped until the scene has been fully loaded for more than
    /// one second. A panel enabled before then shows nothing moved until it is enabled again.
    /// </summary>
    private bool IsInitialized => TimeManager.TimeSinceSceneFullyLoaded > 1f;


    // ----- Streamlines -----
    private void RegisterCheck()
    {
        PlayerInventory.Register(this);
    }

    private void OnEnable()
    {
        RegisterCheck();
        if (IsInitialized)
        {
            // Update all inventory instances
            if (!onlyDisplaySpecifiedTypes)
            {
                PlayerInventory.SetAllSlotParents(slotsBase);
            }
            else
            {
                PlayerInventory.SetOfTypeOrEmptySlotsParents(slotsBase, types);
            }

            // Highlight specified types
            if (highlightTypes && !focusTypes.IsNullOrEmpty())
            {
                // Order matters: every icon is dimmed first, then slots holding a focus type are
                // restored, so only the focus types keep their normal colour.
                PlayerInventory.MultiplyAllSlotIconColors(defocusedColor);
                PlayerInventory.ResetAllSlotsContainingTypesIconColors(focusTypes);
            }
        }
    }
    private void OnDisable()
    {
        // Uses the same time gate as OnEnable. Colours are reset whenever highlightTypes is set,
        // even if focusTypes was empty and nothing was dimmed.
        if (IsInitialized)
        {
            // Update all inventory instances
            PlayerInventory.ResetAllSlotsParents();

            // Turn off above case
            if (highlightTypes) PlayerInventory.ResetAllSlotIconColors();
        }
    }

    // ----- Callables -----
    internal void SetHighlightTypes(params ItemType[] types) => focusTypes = types;
}

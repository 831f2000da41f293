/*
 * Makes an object stand for one inventory item: it is active only while that item is equipped and
 * can swap its sprite to the equipped item's icon. CustomUpdate runs three checks in order. First
 * it retargets a generic item to whatever sits in the first slot of restrictEquipSlotType, then it
 * sets the active state from the equip check, then it refreshes the sprite. The ID set by the
 * first step feeds the second, so the order matters. The editor-only methods keep the object name,
 * sprite and collider aligned with the item ID.
 */
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using UnityEngine;

/// <summary>
/// dynamically renders and animates items based on what is currently equiped into the player's hands
/// </summary>
public class PlayerItem : MonoBehaviour
{
    [SerializeField] protected ItemNameID itemNameID;
    protected ItemDetails itemDetails;
    internal ItemNameID ItemNameID { get { return itemNameID; } }
    protected ItemDetails SafeItemDetails
    {
        get
        {
            // Re-fetches when the cache is empty or the ID has changed, which happens after a
            // generic item is retargeted.
            if (itemDetails == null || itemDetails.NameID != itemNameID)
            {
                itemDetails = ItemDatabase.GetItem((int)itemNameID);
            }

            return itemDetails;
        }
    }

    [SerializeField][Tooltip("Should this item auto-update to the restricted equip slot?")] protected bool isGeneric;
    protected bool IsAllowedToBeGeneric { get { return restrictEquipSlot && dynamicallyUpdateSprite; } }
    /// <summary>
    /// Generic behaviour needs isGeneric plus both restrictEquipSlot and dynamicallyUpdateSprite;
    /// if either is off, the flag has no effect.
    /// </summary>
    internal bool IsGeneric { get { return isGeneric && IsAllowedToBeGeneric; } }

    [SerializeField][Tooltip("The specified restricted equip slot.")] protected ItemType restrictEquipSlotType = ItemType.Weapon;
    [Space(6)]
    [SerializeField][Tooltip("Should the equip check be restricted to one type of equip slot?")] protected bool restrictEquipSlot = false;

    /// <summary>
    /// With restrictEquipSlot on, only slots of restrictEquipSlotType are checked, through
    /// IsEquipedRaw.
    /// </summary>
    protected bool IsSpecifiedItemEquiped { get { return restrictEquipSlot ? PlayerInventory.IsEquipedRaw(itemNameID, restrictEquipSlotType) : PlayerInventory.IsEquiped(itemNameID); } }

    [SerializeField][Tooltip("Should the sprite on this renderer be dynamically updated to the currently equiped slot item icon?")] protected bool dynamicallyUpdateSprite = false;
    [SerializeField] protected SpriteRenderer renderer;
    protected bool IsRendererPropertyVisible { get { return restrictEquipSlot && dynamicallyUpdateSprite; } }
    protected Sprite EquipedItemIcon
    {
        get
        {
            Slot slot = PlayerInventory.GetFirstSlotOfExplicitType(restrictEquipSlotType);
            if (slot != null && !slot.IsNullOrEmpty())
            {
                return slot.Item.Details.Icon;
            }

            return null;
        }
    }

    [Space(6)]
    [SerializeField] protected bool hasAnimatorBool;
    [SerializeField] protected string animatorBoolName = "";
    public bool HasAnimatorBool { get { return hasAnimatorBool; } }
    /// <summary>
    /// Yields an empty string when hasAnimatorBool is off, whatever animatorBoolName holds.
    /// </summary>
    public string AnimatorBoolName { get { return hasAnimatorBool ? animatorBoolName : ""; } }

    public virtual bool IsActive { get { return gameObject.activeInHierarchy; } }


    #region Misc EDITOR ONLY Methods
    /* Methods that should ONLY be called within a custom editor! */

    #region ITEM NAME ID
    // Usage: Whenever the object name should be aligned with the item's name ID.
    protected virtual void UpdateNameButton()
    {
        if (itemNameID != ItemNameID.NULL)
        {
            EditorUndo.RecordUndo(gameObject);
            // If the spaced ID reads Boost Hat, the object name becomes boost-hat.
            gameObject.name = itemNameID.ToString().AddSpacesBetweenCapitals().ToLower().Replace(" ", "-");
        }
    }
    #endregion

    // Usage: Whenever the icon should be aligned to the \"AutoAssign Icon\" button.
    protected virtual void AutoAssignButton()
    {
        // Uses the SpriteRenderer on this object, not the serialized renderer field. With an ID
        // set, it applies the database icon and reshapes any PolygonCollider2D to it. With NULL it
        // works the other way, looking up the ID from the current sprite and renaming the object.
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        if (itemNameID != ItemNameID.NULL)
        {
            EditorUndo.RecordUndo(renderer);
            renderer.sprite = ItemDatabase.GetItem((int)itemNameID).Icon;

            PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
            if (collider != null)
            {
                EditorUndo.RecordUndo(collider);
                collider.UpdateShapeToSprite(renderer.sprite);
            }
        }
        else
        {
            EditorUndo.RecordUndo(this);
            itemNameID = ItemDatabase.GetItemFromIcon(renderer.sprite).NameID;

            EditorUndo.RecordUndo(gameObject);
            gameObject.name = itemNameID.ToString().AddSpacesBetweenCapitals().ToLower().Replace(" ", "-");
        }
    }
    #endregion

    internal virtual void CustomUpdate()
    {
        GenericUpdateCheck();
        ActiveCheck();
        RendererCheck();
    }

    // Updates to a specified ItemNameID if autoAssign was specified
    protected virtual void GenericUpdateCheck()
    {
        if (IsGeneric)
        {
            Slot slot = PlayerInventory.GetFirstSlotOfExplicitType(restrictEquipSlotType);

            // Falls back to NULL when the slot is empty, or when an active non-generic item
            // already handles that ID, so only the dedicated object shows that item.
            if (slot != null && !slot.IsNullOrEmpty() && !PlayerItemsManager.IsItemExplicitlyDefined(slot.Item.Details.NameID))
            {
                itemNameID = slot.Item.Details.NameID;
            }
            else
            {
                itemNameID = ItemNameID.NULL;
            }
        }
    }

    // Sets the object to the active/inactive state
    protected virtual void ActiveCheck()
    {
        gameObject.SetActiveSafely(IsSpecifiedItemEquiped);
    }

    // Updates the renderer sprite
    protected virtual void RendererCheck()
    {
        if (dynamicallyUpdateSprite && renderer != null)
        {
            Sprite targetSprite = EquipedItemIcon;

            // A null icon leaves the current sprite in place, and the assignment is skipped when
            // the sprite is unchanged.
            if (targetSprite != null)
            {
                if (renderer.sprite != targetSprite)
                {
                    renderer.sprite = targetSprite;
                }
            }
        }
    }
}

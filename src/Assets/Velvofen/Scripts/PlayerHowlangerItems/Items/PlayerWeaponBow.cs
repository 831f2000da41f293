/*
 * A bow that adds a drawable string, a chance to break and arrow-aware ammo removal to
 * PlayerWeapon's action handling. SetStringCenterPosition moves the middle point of the child
 * LineRenderer and ResetStringCenterPosition puts it back at the first rest position it captured.
 * After each action a flimsy bow may break: it plays a break clip, drops its linked items and
 * removes one equipped weapon. Ammo is removed only while an arrow weapon under arrowsBase is
 * active and no quiver is equipped.
 */
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using VelsaVel.EasyAudio;
using UnityEngine;

public class PlayerWeaponBow : PlayerWeapon
{
    [Space(10f)]
    [SerializeField] protected GameObject arrowsBase;
    [Space(4f)]
    [SerializeField] protected AudioClipData[] breakAudioClips;

    [Space(6f)]
    [SerializeField] protected Vector2Int chanceToBreak = new Vector2Int(1, 10);


    protected LineRenderer lineRenderer;

    protected Vector2 defaultStringCenterPosition;

    protected PlayerWeapon[] arrowWeapons;


    protected LineRenderer SafeLineRenderer { get { if (lineRenderer == null) { lineRenderer = GetComponentInChildren<LineRenderer>(true); } return lineRenderer; } }
    /// <summary>
    /// The setter stores a value only while the stored one is zero, so repeated
    /// SetStringCenterPosition calls keep the first rest position instead of a drawn one.
    /// </summary>
    protected Vector2 DefaultStringCenterPosition { get { return defaultStringCenterPosition; } set { if (defaultStringCenterPosition == Vector2.zero) { defaultStringCenterPosition = value; } } }
    /// <summary>
    /// Looked up again from arrowsBase's children, inactive ones included, only while the cache is
    /// null or empty.
    /// </summary>
    protected PlayerWeapon[] SafeArrowWeapons { get { if (arrowWeapons.IsNullOrEmpty()) { arrowWeapons = arrowsBase.GetComponentsInChildren<PlayerWeapon>(true); } return arrowWeapons; } }
    protected bool IsAnyArrowWeaponActive { get { var items = SafeArrowWeapons; return items.IsAnyActive(); } }

    protected bool IsFlimsy => ItemNameID == ItemNameID.FlimsyBow;


    #region Methods
    #region API
    internal void SetStringCenterPosition(Vector2 position, bool transformToLocal = true)
    {
        // Captures the current middle point before overwriting it, so the first call records where
        // the string rests.
        DefaultStringCenterPosition = SafeLineRenderer.GetPosition(1);

        if (SafeLineRenderer != null)
        {
            // By default the world position is converted into the bow's local space before it is
            // assigned.
            SafeLineRenderer.SetPosition(1, transformToLocal ? (Vector2)transform.InverseTransformPoint(position) : position);
        }
    }
    internal void ResetStringCenterPosition()
    {
        SafeLineRenderer.SetPosition(1, DefaultStringCenterPosition);
    }
    #endregion

    #region Action
    protected override void OnActionTriggered()
    {
        base.OnActionTriggered();

        // The break roll comes after the base action, so the shot's audio and ammo handling have
        // already run when the bow breaks.
        if (IsFlimsy)
        {
            if (CRandom.Boolean(chanceToBreak.x, chanceToBreak.y))
            {
                Break();
            }
        }
    }
    #endregion

    protected void Break()
    {
        var clip = Extensions.RandomItem(breakAudioClips);

        EasyAudioCore.PlayClip(clip.clip, clip.volume, parent: transform);

        // Each valid linked item that supports the Weapon type is spawned at the bow's position
        // before the bow itself is removed from the equipped slot.
        foreach (var linked in PlayerInventory.EquipedWeaponItem.Details.Linked)
        {
            if (linked.IsValid() && linked.IsDependantTypeSupported(ItemType.Weapon))
            {
                ItemDatabase.InstantiateItemPrefabs(linked.ID, linked.Value, transform.position);
            }
        }

        PlayerInventory.RemoveEquiped(ItemType.Weapon, 1);
    }
    #endregion

    protected override void OnRemoveItemOnAction()
    {
        // A quiver, or having no active arrow weapon, means the base removal does not run and no
        // ammo is consumed.
        if (IsAnyArrowWeaponActive && !PlayerInventory.IsEquiped(ItemNameID.Quiver))
        {
            base.OnRemoveItemOnAction();
        }
    }
}

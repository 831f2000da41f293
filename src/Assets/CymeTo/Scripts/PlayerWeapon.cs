/*
 * A weapon that keeps a list of the damageable entities touching its trigger collider and damages
 * each of them once per swing. OnTriggerEnter2D and OnTriggerExit2D fill and empty the shared list
 * damageableEntitiesInTrigger. TriggerDamageStart restarts a per-frame MEC coroutine that walks
 * that list while the item is active, and TriggerDamageEnd or OnDestroy kills it. TriggerAction is
 * separate from damage: it plays audio, may spawn a related prefab, counts actions and may remove
 * items from the equipped slot. Subclasses change the result by overriding DamageValue,
 * OnActionTriggered or OnRemoveItemOnAction.
 */
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using VelsaVel.EasyAudio;
using MEC;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class PlayerWeapon : PlayerItem
{
    protected enum EquipType
    {
        Weapon,
        Tool,
    }


    internal bool CanAttack => canAttack;
    /// <summary>
    /// True only when both flags are set, so a weapon that cannot attack never reports that it
    /// gives damage.
    /// </summary>
    internal bool GiveDamage => canAttack && giveDamage;

    internal DamageType TypeOfDamage => damageType;

    [Space(10)]
    [SerializeField][Tooltip("Can this item attack? Typically only disabled on things like arrows, etc. to prevent them from attacking.")] protected bool canAttack = true;
    [SerializeField][Tooltip("Can this item give damage? Disabled on items that have secondary attacks that give the same damage. (e.g. Saul's Sword)")] protected bool giveDamage = true;
    [SerializeField][Tooltip("The type of damage. Self explanatory, WTF you reading this tooltip, dummy?")] protected DamageType damageType;
    [Space(4)]
    [SerializeField][Tooltip("Does this item cause a prefab to spawn inside the entity when damaging it? Usually used for fire or poison to spawn the damage inside the hit entity.")] protected bool spawnPrefabInsideEntity;
    [SerializeField] protected GameObject spawnPrefabInsideEntityPrefab;
    [SerializeField][Tooltip("Does the damagable entity have to be combustible for this prefab to instantiate?\nUsed for fire.")] protected bool spawnPrefabInsideEntityMustBeCombustible;
    [Space(6)]
    [SerializeField][Tooltip("Does this weapon have a related prefab? Usually used for things like arrows when an object is instantiated on the action being triggered.")] protected bool hasRelatedPrefab;
    [SerializeField] protected GameObject relatedPrefab;
    [SerializeField][Tooltip("Should this related prefab be instantiated on the action being triggered?")] protected bool relatedPrefabToBeInstantiatedOnActionTriggered;
    [Space(6)]
    [SerializeField][Tooltip("Should an item be removed from the equiped slot on action triggered?")] protected bool removeItemOnAction;
    /// <summary>
    /// Number of items that OnRemoveItemOnAction removes from the equipped slot on each triggered
    /// action.
    /// </summary>
    [SerializeField] protected int removeItemOnActionAmount = 1;
    [SerializeField] protected bool removeItemOnActionHasCustomType;
    /// <summary>
    /// Read only when removeItemOnActionHasCustomType is set; otherwise the slot type from
    /// restrictEquipSlotType is used.
    /// </summary>
    [SerializeField] protected ItemType removeItemOnActionCustomType = ItemType.Weapon;

    [Space(6)]
    [SerializeField] protected bool hasActionAudio = true;
    [SerializeField] protected PlayerAttack.AudioGroup.Type actionAudioType;
    [SerializeField] protected AudioClipData[] actionAudioClips;


    [Space(12)]
    protected List<IDamageableEntity> damageableEntitiesInTrigger = new List<IDamageableEntity>();

    /// <summary>
    /// Handle of the running damage coroutine. OnDamageStart kills it before starting a new one, so
    /// a repeated start never leaves two cycles dealing damage.
    /// </summary>
    protected CoroutineHandle damageUpdateHandle;

    /// <summary>
    /// Incremented on every triggered action and never reset here; subclasses use it to pick
    /// special hits.
    /// </summary>
    protected int timesActionTriggered;


    protected bool ShowRemoveItemOnActionCustomTypeProperty => removeItemOnAction && removeItemOnActionHasCustomType;
    /// <summary>
    /// Custom clips are used only when audio is on and the type is Custom; PlayAudio uses the
    /// shared PlayerAttack group in every other case.
    /// </summary>
    protected bool HasCustomActionAudio => hasActionAudio && actionAudioType == PlayerAttack.AudioGroup.Type.Custom;

    /// <summary>
    /// Read again on every hit, so overrides that roll chance or use the action count are evaluated
    /// per entity hit.
    /// </summary>
    protected virtual float DamageValue => SafeItemDetails.GetValue(ItemValueType.AttackDamage);


    protected virtual void OnDestroy()
    {
        // Stops the damage coroutine so it does not keep running after the weapon is destroyed.
        StopDamageUpdateCycle();
    }



    #region Methods
    #region API
    internal void ChangeItem(ItemNameID newItem)
    {
        // A NULL id is ignored, which leaves the current item and its button as they are.
        if (newItem != ItemNameID.NULL)
        {
            itemNameID = newItem;
            AutoAssignButton();
        }
    }
    #endregion
    #region Damage
    #region API
    internal void TriggerDamageStart()
    {
        // Damage cannot start while the item is inactive.
        if (IsActive)
        {
            OnDamageStart();
        }
    }
    #endregion

    #region Local
    protected virtual void OnDamageStart()
    {
        // Stopping first also throws away the old cycle's list of entities already hit, so a
        // restart can hit the same entities again.
        StopDamageUpdateCycle();
        StartDamageUpdateCycle();
    }
    #endregion

    #region Processes & Cycles
    protected void StartDamageUpdateCycle()
    {
        damageUpdateHandle = Timing.RunCoroutine(DamageUpdateCycle());
    }
    protected IEnumerator<float> DamageUpdateCycle()
    {
        // Lives for one coroutine run only. An entity stays hit until the next damage start, even
        // if it leaves the trigger and enters it again.
        List<IDamageableEntity> damagedEntitiesThisCycle = new List<IDamageableEntity>();

        // The loop runs once per frame and ends by itself when the item becomes inactive, even if
        // TriggerDamageEnd is never called.
        while (IsActive)
        {
            foreach (var entity in damageableEntitiesInTrigger)
            {
                // Equals(null) also catches entities that are Unity objects already destroyed
                // while the C# reference still exists.
                if (entity != null && entity is var damageableEntity && !entity.Equals(null) && !damagedEntitiesThisCycle.Contains(damageableEntity))
                {
                    // Skips the wielder's own object; it is not recorded, so it is checked again
                    // each frame and skipped each time.
                    if ((GameObject)damageableEntity.GetGameObject() != Player.GameObject)
                    {
                        if (giveDamage)
                        {
                            damageableEntity.TakeDamage(DamageValue, TypeOfDamage);
                        }

                        // The entity is recorded even when giveDamage is false, so a non-damaging
                        // weapon still spawns its prefab only once per entity per swing.
                        damagedEntitiesThisCycle.Add(damageableEntity);

                        TrySpawnPrefabInside(damageableEntity);
                    }
                }
            }

            // Entities that enter partway through a swing are picked up on the next frame.
            yield return Timing.WaitForOneFrame;
        }
    }
    protected void StopDamageUpdateCycle()
    {
        Timing.KillCoroutines(damageUpdateHandle);
    }
    #endregion

    internal void TriggerDamageEnd()
    {
        // Unlike the start, this call does not check IsActive, so the cycle can always be stopped.
        OnDamageEnd();
    }
    protected virtual void OnDamageEnd()
    {
        StopDamageUpdateCycle();
    }

    protected void TrySpawnPrefabInside(IDamageableEntity entity)
    {
        if (spawnPrefabInsideEntity && spawnPrefabInsideEntityPrefab is var prefab && prefab != null)
        {
            // The combustible check applies only when the flag requires it; otherwise every hit
            // entity gets the prefab.
            if (!spawnPrefabInsideEntityMustBeCombustible || entity.IsCombustible())
            {
                var targetCollider = entity.GetGameObject().GetComponentInChildren<Collider2D>();

                var go = GameObject.Instantiate(spawnPrefabInsideEntityPrefab);
                go.transform.SetParent(entity.GetGameObject().transform, false);
                // Uses a random point in the world-space bounds of the first Collider2D on the
                // entity or its children, scaled by 0.6, as the local offset. Without a collider
                // the prefab sits at the entity's origin.
                go.transform.localPosition = targetCollider != null ? ((Vector2)targetCollider.bounds.GetRandomPointInside() * .6f) : Vector2.zero;
            }
        }
    }
    #endregion
    #region Action
    #region API
    internal void TriggerAction()
    {
        // Actions are ignored while the item is inactive.
        if (IsActive)
        {
            OnActionTriggered();
        }
    }
    #endregion

    #region Local
    /// <summary>
    /// Runs in this order: audio, then the optional prefab, then the counter, then item removal.
    /// The counter goes up even when no prefab is configured.
    /// </summary>
    protected virtual void OnActionTriggered()
    {
        PlayAudio();


        if (hasRelatedPrefab && relatedPrefabToBeInstantiatedOnActionTriggered && relatedPrefab != null)
        {
            InstantiateRelatedPrefab();
        }

        timesActionTriggered++;

        if (removeItemOnAction)
        {
            OnRemoveItemOnAction();
        }
    }

    #region On Remove Item On Action
    protected virtual void OnRemoveItemOnAction()
    {
        // Removes removeItemOnActionAmount items of the custom type when one is set, otherwise of
        // restrictEquipSlotType.
        PlayerInventory.RemoveEquiped(removeItemOnActionHasCustomType ? removeItemOnActionCustomType : restrictEquipSlotType, removeItemOnActionAmount);
    }
    #endregion
    #endregion
    #endregion

    #region Protected
    protected virtual void PlayAudio()
    {
        if (hasActionAudio)
        {
            // A Custom type with no clips falls back to the PlayerAttack group sound in the else
            // branch.
            if (HasCustomActionAudio && !actionAudioClips.IsNullOrEmpty())
            {
                var random = actionAudioClips.RandomItem();

                EasyAudioCore.PlayClip(random.clip, random.volume, parent: transform);
            }
            else
            {
                PlayerAttack.PlayAudio(actionAudioType, transform);
            }
        }
    }
    protected virtual void InstantiateRelatedPrefab()
    {
        // The prefab is instantiated at the weapon's position and rotation.
        var instance = relatedPrefab.InstantiateObject(transform.position, transform.rotation, setActive: true) as GameObject;
        // The instance is briefly parented to the weapon with unit local scale and zero local
        // rotation, then put back under its original parent while keeping its world pose. This way
        // it takes the weapon's world rotation and scale. For example, a weapon flipped to scale
        // (-1,1,1) yields an instance flipped the same way.
        var parent = instance.transform.parent;

        instance.transform.SetParent(transform);
        instance.transform.localScale = Vector3.one;
        instance.transform.localRotation = Quaternion.Euler(Vector3.zero);
        instance.transform.SetParent(parent, true);
    }
    #endregion
    #endregion
    #region Unity Callbacks
    protected void OnTriggerEnter2D(Collider2D collision)
    {
        List<IDamageableEntity> components = new List<IDamageableEntity>();
        // Collects only components on the colliding object itself, not on its children or parents.
        collision.gameObject.GetComponents(components);

        if (components != null)
        {
            components.ForEach(entity =>
            {
                OnDamageableEntityEnter(entity);
            });
        }
    }
    protected void OnTriggerExit2D(Collider2D collision)
    {
        List<IDamageableEntity> components = new List<IDamageableEntity>();
        collision.gameObject.GetComponents(components);

        if (components != null)
        {
            components.ForEach(entity =>
            {
                OnDamageableEntityExit(entity);
            });
        }
    }
    #endregion

    /// <summary>
    /// Null and already-listed entities are ignored. An entity with two colliders on this trigger
    /// is removed as soon as either collider exits.
    /// </summary>
    protected virtual void OnDamageableEntityEnter(IDamageableEntity entity)
    {
        bool passed = !entity.IsNull() && !damageableEntitiesInTrigger.Contains(entity);

        if (passed)
        {
            damageableEntitiesInTrigger.Add(entity);
        }
    }
    protected virtual void OnDamageableEntityExit(IDamageableEntity entity)
    {
        damageableEntitiesInTrigger.Remove(entity);
    }
}

using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyDialogue;
using VelsaVel.Utilities;

/// <summary>
/// Any object in the scene that will be saved and loaded based on unique identifiers and Data derivatives.
/// </summary>
[RequireComponent(typeof(UniqueIdentifier))]
public class QuickSaveEntity : MonoBehaviour
{
    protected UniqueIdentifier identifier;

    [SerializeField] protected bool position = true;
    [SerializeField] protected bool rotation = true;
    [SerializeField] protected bool activeSelf = true;
    [SerializeField] protected bool destroyed = true;
    [SerializeField] protected bool layer = true;
    [SerializeField] protected bool creature;

    [Space(4f)]
    [SerializeField] protected bool giveItem;

    [Space(4f)]
    [SerializeField] protected bool dialogueTreeInstance; // This one should be disabled if the dialogue tree instance script does not persist across scenes.
    [SerializeField] protected bool scale;

    /// <summary>
    /// Only the topmost parent is checked, so an entity counts as scene-based only when its root
    /// holds a BaseScene.
    /// </summary>
    protected BaseScene RootBaseScene => transform.root.GetComponent<BaseScene>();

    internal UniqueIdentifier Identifier 
    {
        get
        {
            if (identifier == null)
            {
                identifier = GetComponent<UniqueIdentifier>();
            }
            return identifier;
        }
    }

    internal bool SavesDialogueTreeInstance => dialogueTreeInstance;
    internal Data CurrentData => Data.GetData(this, Identifier.Value);
    
    internal void TryApplyData(Data data, float secondsSincePreviousUnload, bool isFromScene)
    {
        data?.TryApplyData(this, secondsSincePreviousUnload, isFromScene);
    }

    #region Runtime

    /// <summary>
    /// Just used to wrap a QuickSaveEntity to allow a safe implicit conversion, used in other classes to track safe compatible QuickSaveEntities.
    /// </summary>
    [System.Serializable]
    public class SafeContainer
    {
        public string uniqueIdentifier;
        public QuickSaveEntity entity;
        public SafeContainer(QuickSaveEntity entity)
        {
            // The id is kept here so that records can still be written under it after the entity
            // is destroyed.
            uniqueIdentifier = entity.Identifier.Value;
            this.entity = entity;
        }

        internal Data GetData()
        {
            // A destroyed entity compares equal to null here, which yields a destroyed record
            // under the stored id.
            return Data.GetData(entity, uniqueIdentifier);
        }

        internal bool TryApplyData(Data data, float secondsSincePreviousUnload, bool isFromScene)
        {
            return data?.TryApplyData(entity, secondsSincePreviousUnload, isFromScene) ?? false;
        }

        public static implicit operator QuickSaveEntity(SafeContainer value)
        {
            return value.entity;
        }

        public static implicit operator SafeContainer(QuickSaveEntity value)
        {
            return new SafeContainer(value);
        }
    }


    /// <summary>
    /// Registers in Start, after the BaseScene Awake and OnEnable have run. The scene registration
    /// goes to whichever scene is active then, not necessarily the entity's own root.
    /// </summary>
    protected void Start()
    {
        QuickSaveEntityManager.Register(this); // Register for persistent behaviors.
        BaseScene.RegisterQuickSaveEntity(this); // Register for scene-based behaviors.
    }

    protected void OnDestroy()
    {
        // Only the manager forgets the entity. Scene lists keep the container, so the next scene
        // save records the entity as destroyed.
        QuickSaveEntityManager.Deregister(this);
    }
    #endregion
    #region Save
    [System.Serializable]
    internal class Data
    {
        protected string uniqueIdentifier = "";
        protected QSVector3 position;
        protected QSVector3 rotation;
        protected QSVector3 scale;
        protected QSBool activeSelf;
        protected QSBool destroyed;
        protected QSInt layer;
        protected QSCreature creature;
        protected QSGiveItem giveItem;

        protected DialogueTreeInstance.Data dialogueTreeInstance;
        internal static Data GetData(QuickSaveEntity entity, string uniqueIdentifier)
        {
            Data data = new Data();

            if (entity == null)
            {
                data.uniqueIdentifier = uniqueIdentifier;
                // The record carries only the id and the destroyed flag. Applying it destroys the
                // matching entity.
                data.destroyed = true;
                return data;
            }

            // Set the unique identifier.
            if (data.uniqueIdentifier.IsNullOrEmpty())
            {
                data.uniqueIdentifier = entity.Identifier.Value;
            }

            // Position
            if (entity.position)
            {
                data.position = entity.transform.position;
            }

            // Rotation
            if (entity.rotation)
            {
                data.rotation = entity.transform.eulerAngles;
            }

            // Scale
            if (entity.scale)
            {
                data.scale = entity.transform.localScale;
            }

            // active
            if (entity.activeSelf)
            {
                data.activeSelf = entity.gameObject.activeSelf;
            }

            // Destroyed
            if (entity.destroyed)
            {
                // Left unset when the destroyed flag is off.
                data.destroyed = false;
            }

            // Layer
            if (entity.layer)
            {
                data.layer = entity.gameObject.layer;
            }

            // Creature
            if (entity.creature)
            {
                var player = entity.GetComponent<Creature>();
                var ai = entity.GetComponent<BaseCreature>();
                // The player Creature component takes precedence over BaseCreature.
                data.creature = player != null ? new QSCreature(player) : new QSCreature(ai);
            }

            // GiveItem
            if (entity.giveItem)
            {
                var giveItem = entity.GetComponent<GiveItemNew>();
                data.giveItem = new QSGiveItem(giveItem);
            }

            // DialogueTreeInstance
            if (entity.dialogueTreeInstance)
            {
                data.dialogueTreeInstance = entity.GetComponent<DialogueTreeInstance>()?.GetSaveData();
            }

            return data;
        }

        internal bool TryApplyData(QuickSaveEntity entity, float secondsSincePreviousUnload, bool isFromScene)
        {
            // Null data or non-matching identifier.
            if (this == null || entity == null || !uniqueIdentifier.Equals(entity.Identifier.Value))
            {
                return false;
            }

            // Only save the entity if its scene based save requirements match the entity's requirements.
            if ((isFromScene && entity.RootBaseScene != null) || (!isFromScene && entity.RootBaseScene == null))
            {
                // Destroyed
                if (destroyed)
                {
                    // The destroyed flag is checked first. The entity is destroyed and no other
                    // field is applied.
                    Destroy(entity.gameObject);
                    return true;
                }

                // Position
                if (entity.position && position != null)
                {
                    entity.transform.position = position;
                }

                // Rotation
                if (entity.rotation && rotation != null)
                {
                    entity.transform.eulerAngles = rotation;
                }

                // Scale
                if (entity.scale && scale != null)
                {
                    entity.transform.localScale = scale;
                }

                // active
                if (entity.activeSelf && activeSelf != null)
                {
                    entity.gameObject.SetActiveSafely(activeSelf);
                }

                // Layer
                if (entity.layer && layer != null)
                {
                    entity.gameObject.layer = layer;
                }

                // Creature
                if (entity.creature && creature != null)
                {
                    creature.TryApplyData(entity.GetComponent<Creature>(), secondsSincePreviousUnload);
                    creature.TryApplyData(entity.GetComponent<BaseCreature>(), secondsSincePreviousUnload);
                }

                // GiveItem
                if (entity.giveItem && giveItem != null)
                {
                    giveItem.ApplyData(entity.GetComponent<GiveItemNew>(), secondsSincePreviousUnload);
                }

                // DialogueTreeInstance
                if (entity.dialogueTreeInstance && dialogueTreeInstance != null)
                {
                    dialogueTreeInstance.TryApply(entity.GetComponent<DialogueTreeInstance>());
                }

                // Returns true on any id and scope match, even when no field was applied. This
                // stops the caller's search.
                return true;
            }
            else
            {
                // A scope mismatch returns false, so the caller keeps searching the other
                // entities.
                return false;
            }
        }
    }
    #endregion
}

/// <summary>
/// Extensions to be used for scene-based behaviors, since in those cases, with persistent elements, they may already be destroyed at the time of the save attempt, causing them
/// to not even be registered into the manager for saving.
/// </summary>
internal static class QuickSaveEntityExtensions
{
    
    /// <summary>
    /// Get the data from all persistent elements, assuming they still exist.
    /// </summary>
    internal static List<QuickSaveEntity.Data> GetData(this List<QuickSaveEntity.SafeContainer> entities)
    {
        List<QuickSaveEntity.Data> data = new List<QuickSaveEntity.Data>();
        
        // A null list gives an empty result.
        entities?.ForEach(entity =>
        {
            data.Add(entity.GetData());
        });

        return data;
    }

    /// <summary>
    /// When transferring into a scene, try to apply all data within it to all QuickSaveEntities within it.
    /// </summary>
    /// <param name="data"> The scene data. </param>
    /// <param name="entities"> All relevant QuickSave entities in the scene. </param>
    /// <param name="secondsSincePreviousUnload"> Amount of time since previously unloaded. </param>
    internal static void TryApplyAllData(this List<QuickSaveEntity.Data> data, List<QuickSaveEntity.SafeContainer> entities, float secondsSincePreviousUnload, bool isFromScene)
    {
        // Nothing happens if either list is null or empty.
        if (!data.IsNullOrEmpty() && !entities.IsNullOrEmpty())
        {
            foreach (QuickSaveEntity.Data individualData in data)
            {
                // Individual data may be null due to list setting a null safe data into the data list. (That or the player saved when there where 0 entities within the scene, and applying
                // anything would likely be irrelevant as all nothing will match up in an ideal world.)
                if (individualData != null)
                {
                    // Each record scans the entities until one accepts it, so the cost grows with
                    // records times entities.
                    foreach (QuickSaveEntity.SafeContainer entity in entities)
                    {
                        if (entity != null)
                        {
                            // Found the QuickSaveEntity that matches this data's unique identifier. No need to check more QuickSaveEntities.
                            if (individualData.TryApplyData(entity, secondsSincePreviousUnload, isFromScene))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}

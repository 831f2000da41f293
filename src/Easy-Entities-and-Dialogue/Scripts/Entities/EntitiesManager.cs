/*
 * Tracks live entities and counts kills per entity type through static calls on one lazily created
 * manager. Register, RegisterEntityKilled and the save-data calls go through SafeInstance, which
 * creates the manager if none exists. Deregister and every GetKillCount overload read the plain
 * field instead, and do nothing or return 0 before a manager exists. Each kill is filed under the
 * entity's NameID in one EntityTypeData, which splits it further by source item and damage type.
 */
using VelsaVel.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.EasyEntities
{
    using EntitiesData = List<EntityTypeData>;

    public class EntitiesManager : MonoBehaviour
    {
        /// <summary>
        /// Save payload that holds the manager's tally list object itself, a reference rather than
        /// a copy, and later hands it back.
        /// </summary>
        [System.Serializable]
        public class Data
        {  
            protected EntitiesData entityTypeDatas = new EntitiesData();

            /// <summary>
            /// A null manager leaves the payload with its empty list.
            /// </summary>
            public Data(EntitiesManager instance) 
            {
                if (instance != null)
                {
                    entityTypeDatas = instance.entityTypeDatas;
                }
            }

            /// <summary>
            /// Replaces the manager's whole tally list; a null manager is ignored.
            /// </summary>
            public void TryApply(EntitiesManager instance)
            {
                if(instance != null)
                {
                    instance.entityTypeDatas = entityTypeDatas;
                }
            }
        }


        /// <summary>
        /// Live entities; Register skips nulls and entries already present.
        /// </summary>
        protected List<IEntity> entities = new List<IEntity>();
        protected EntitiesData entityTypeDatas = new EntitiesData();

        private static EntitiesManager instance;

        /// <summary>
        /// When no manager exists, adds a new GameObject with this component, named from the type
        /// name lowercased with spaces turned into hyphens.
        /// </summary>
        private static EntitiesManager SafeInstance
        {
            get
            {
                if(instance == null)
                    instance = new GameObject("EntitiesManager".AddSpacesToSentence(false).ToLower().Replace(" ","-")).AddComponent<EntitiesManager>();
                return instance;
            }
        }

        public static void Register(IEntity entity)
        {
            if (entity != null)
                if (!SafeInstance.entities.Contains(entity))
                    SafeInstance.entities.Add(entity);
        }
        /// <summary>
        /// Uses the plain field, so deregistering never creates a manager.
        /// </summary>
        public static void Deregister(IEntity entity)
        {
            if (instance != null)
                if(entity != null)
                    instance.entities.Remove(entity);
        }

        public static void RegisterEntityKilled(IEntity entity, EasyInventory.ItemNameID source, DamageType damageType)
        {
            if(entity!=null)
                SafeInstance.RegisterEntityKilledInternal(entity, source, damageType);
        }
        /// <summary>
        /// Linear search by NameID: the first matching entry gets one more kill and the method
        /// returns; otherwise a new entry starts at 1. Example: a first kill by source S with type
        /// T gives [S x1] and [T x1]; a second kill by S with type U gives [S x2] and [T x1, U x1].
        /// </summary>
        protected void RegisterEntityKilledInternal(IEntity entity, EasyInventory.ItemNameID source, DamageType damageType)
        {
            if (entity != null)
            {
                foreach (var data in entityTypeDatas)
                    if (data != null)
                        if (data.nameID == entity.NameID)
                        {
                            data.IncreaseCounter(1, source, damageType);
                            return;
                        }
                entityTypeDatas.Add(new EntityTypeData(entity.NameID, 1, source, damageType));
            }
        }
        /// <summary>
        /// Total of the first matching entry over all sources; 0 with no manager, a NULL id or no
        /// entry.
        /// </summary>
        public static int GetKillCount(EntityNameID entity)
        {
            if (instance != null)
                if (entity != EntityNameID.NULL)
                    foreach (var ent in SafeInstance.entityTypeDatas)
                        if (ent != null)
                            if (ent.nameID == entity)
                                return ent.GetTotalCount();
            return 0;
        }
        /// <summary>
        /// Counts only sources listed in the call, so passing no sources returns 0.
        /// </summary>
        public static int GetKillCount(EntityNameID entity, params EasyInventory.ItemNameID[] sources)
        {
            if (instance != null)
                if(entity!= EntityNameID.NULL)
                    foreach (var data in SafeInstance.entityTypeDatas)
                        if (data != null)
                            if (data.nameID == entity)
                                return data.GetCount(sources);
            return 0;
        }
        /// <summary>
        /// Adds the per-source counts of every entity type.
        /// </summary>
        public static int GetKillCount(params EasyInventory.ItemNameID[] sources)
        {
            int count = 0;
            if (instance != null)
                foreach (var data in SafeInstance.entityTypeDatas)
                    if (data != null)
                        count += data.GetCount(sources);
            return count;
        }
        /// <summary>
        /// Same as the source overload, but matched against damage types.
        /// </summary>
        public static int GetKillCount(EntityNameID entity, params DamageType[] types)
        {
            if (instance != null)
                if (entity != EntityNameID.NULL)
                    foreach (var data in SafeInstance.entityTypeDatas)
                        if (data != null)
                            if (data.nameID == entity)
                                return data.GetCount(types);
            return 0;
        }
        public static int GetKillCount(params DamageType[] types)
        {
            int count = 0;
            if (instance != null)
                foreach (var data in SafeInstance.entityTypeDatas)
                    if (data != null)
                        count += data.GetCount(types);
            return count;
        }


        /// <summary>
        /// Creates the manager if needed, so saving before any kill gives an empty list.
        /// </summary>
        internal static Data GetSaveData()
        {
            return new Data(SafeInstance);
        }
        /// <summary>
        /// A null payload is ignored; otherwise the manager, created if needed, takes the payload's
        /// list.
        /// </summary>
        internal static void TryApplySaveData(Data data)
        {
            if (data != null)
                data.TryApply(SafeInstance);
        }
    }
}

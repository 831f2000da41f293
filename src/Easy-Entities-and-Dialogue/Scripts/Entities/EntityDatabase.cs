/*
 * Keeps one ScriptableObject asset of entity definitions and damage-type values, reached through a
 * static instance that is loaded lazily. Two nested serializable lists extend
 * CustomEnumGeneratorBase. Each one supplies its entries as IEnumCodeValue, uses the asset's
 * folder as its generated file path, and repairs one clashing entry at a time. Static lookups go
 * through SafeInstance, which loads the asset from Resources on first use, while OnValidate points
 * the cached instance at the asset being edited.
 */
using VelsaVel.Utilities;
using UnityEngine;

namespace VelsaVel.EasyEntities
{
    [CreateAssetMenu(fileName = "entity-database", menuName = "EasyEntities/Database", order = 0)]
    public class EntityDatabase : ScriptableObject
    {
        [System.Serializable]
        internal class EntitiesDetails : CustomEnumGeneratorBase
        {
            [Space(10)]
            [SerializeField]
            protected EntityDefinition[] definitions;


            protected override string GeneratedFilePath
            {
                // Reads the static instance field directly, so the path depends on OnValidate or
                // SafeInstance having set it first.
                get { return EntityDatabase.InstancePath; }
            }


            public EntitiesDetails(string namespaceName, string generatedName) : base(namespaceName, generatedName)
            {
                namespaceValue = namespaceName;
                this.generatedName = generatedName;
            }

            internal EntityDefinition[] Definitions
            {
                get { return definitions; }
            }
            protected override IEnumCodeValue[] Values
            {
                get
                {
                    IEnumCodeValue[] output = definitions;

                    return output;
                }
            }


            /// <summary>
            /// Scans the array in order, skipping null slots, and returns the first definition with
            /// a matching ID, or null when none matches.
            /// </summary>
            public EntityDefinition Get(int entityID)
            {
                foreach (var definition in definitions)
                    if (definition != null)
                        if (definition.ID == entityID)
                            return definition;
                return null;
            }


            /// <summary>
            /// Compares every ordered pair of distinct indexes and repairs only the first pair that
            /// IsConflicting reports, then stops, so each call fixes at most one clash.
            /// </summary>
            protected override void TryResolveConflicts()
            {
                if (!definitions.IsNullOrEmpty())
                    for (int i = 0; i < definitions.Length; i++)
                        for (int j = 0; j < definitions.Length; j++)
                            if (!i.Equals(j) && definitions[i].IsConflicting(definitions[j]))
                            {
                                // Replaces the later-checked entry and keeps its icon and prefab.
                                // For example, two entries both with ID 3 and name "Orc" leave
                                // entry j with ID 4 and name "OrcDuplicate".
                                definitions[j] = new EntityDefinition(
                                    definitions[j].ID == definitions[i].ID ? definitions[j].ID + 1 : definitions[j].ID,
                                    definitions[j].Name == definitions[i].Name ? definitions[j].Name + "Duplicate" : definitions[j].Name,
                                    definitions[j].Icon,
                                    definitions[j].Prefab
                                    );
                                // Returning here means that any remaining conflicts, including new
                                // ones caused by the bumped ID, are handled on a later call.
                                return;
                            }
            }
        }

        [System.Serializable]
        internal class DamageTypes : CustomEnumGeneratorBase
        {
            [SerializeField]
            protected EnumCodeValue[] values;


            protected override string GeneratedFilePath
            {
                get { return EntityDatabase.InstancePath; }
            }


            protected override IEnumCodeValue[] Values
            {
                get
                {
                    IEnumCodeValue[] output = values;

                    return output;
                }
            }


            public DamageTypes(string namespaceName, string generatedName) : base(namespaceName, generatedName)
            {
                namespaceValue = namespaceName;
                this.generatedName = generatedName;
            }


            /// <summary>
            /// Uses the same first-pair, single-repair scan as the entity list, but over plain name
            /// and number values.
            /// </summary>
            protected override void TryResolveConflicts()
            {
                if (!values.IsNullOrEmpty())
                    for (int i = 0; i < values.Length; i++)
                        for (int j = 0; j < values.Length; j++)
                            if (!i.Equals(j) && values[i].IsConflicting(values[j]))
                            {
                                // For example, two "Fire" values numbered 2 make entry j
                                // "FireDuplicate" with number 3. A field that does not clash is
                                // kept as it is.
                                values[j] = new EnumCodeValue(
                                    values[j].Name == values[i].Name ? values[j].Name + "Duplicate" : values[j].Name,
                                    values[j].Number == values[i].Number ? values[j].Number + 1 : values[j].Number
                                    );
                                return;
                            }
            }
        }


        internal const string Namespace = "VelsaVel.EasyEntities";
        internal const string AssetName = "entity-database";


        /// <summary>
        /// Shared cache set by SafeInstance or OnValidate. It stays null until one of them runs.
        /// </summary>
        private static EntityDatabase instance;


        [SerializeField]
        internal EntitiesDetails entitiesDetails = new EntitiesDetails(Namespace, "EntityNameID");
        [SerializeField]
        internal DamageTypes damageTypes = new DamageTypes(Namespace, "DamageType");


        internal static EntityDatabase SafeInstance
        {
            get
            {
                // The asset is loaded only while the cache is empty. If the load fails, an error
                // is logged and null is returned, so callers such as GetEntityDefinition must
                // tolerate a null instance.
                if (instance == null)
                {
                    instance = Resources.Load<EntityDatabase>(AssetName);
                    if (instance == null)
                        Debug.LogError($"The {AssetName}.asset is missing from a resources folder!");
                }
                return instance;
            }
        }

        internal static string InstancePath
        {
            get { return EditorInfo.GetAssetPathToFolder(instance); }
        }


        protected void OnValidate()
        {
            // Points the cache at whichever asset was last validated, so editor-time paths and
            // lookups use that asset.
            instance = this;
        }

        public static EntityDefinition GetEntityDefinition(int entityID)
        {
            return SafeInstance.entitiesDetails.Get(entityID);
        }

        /// <summary>
        /// Returns null when the ID has no definition or the definition has no prefab. Omitted
        /// position and rotation default to the world origin and identity rotation.
        /// </summary>
        public static GameObject InstantiateEntityPrefab(int entityID, Vector3? position = null, Quaternion? rotation = null)
        {
            var prefab = GetEntityDefinition(entityID)?.Prefab;

            if (prefab != null)
                return Object.Instantiate(prefab, position == null ? Vector3.zero : (Vector3)position, rotation == null ? Quaternion.identity : (Quaternion)rotation);
            return null;
        }
    }
}

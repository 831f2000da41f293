/*
 * Holds the dialogue region and speaker definitions in a single ScriptableObject asset loaded from
 * a Resources folder, and maps enum values to those definitions. Instance loads the asset by
 * AssetName on first use and caches it, and OnValidate replaces the cache with the asset the
 * editor is validating. Each settings class passes its definitions to CustomEnumGeneratorBase,
 * whose generated file goes to the database asset's folder, and repairs duplicate IDs or names one
 * pair at a time. GetRegion and GetAnnouncer do a linear search by the enum's integer value.
 */
using System;

using UnityEngine;
using VelsaVel.Utilities;


namespace VelsaVel.EasyDialogue
{
    [CreateAssetMenu(fileName = AssetName, menuName = "EasyDialogue/Database")]
    public class DialogueDatabase : ScriptableObject
    {

        #region Internal

        // DATA
        internal const string Namespace = "VelsaVel.EasyDialogue";
        /// <summary>
        /// Must match the asset's file name, both as the create-menu default and for
        /// Resources.Load.
        /// </summary>
        internal const string AssetName = "dialogue-database";
        static DialogueDatabase instance;

        // ACCESS
        internal static DialogueDatabase Instance
        {
            get
            {
                if (instance == null)
                {
                    // Loads only while the cache is empty. If the asset is missing, the error is
                    // logged, null is returned, and each later access tries the load again.
                    instance = Resources.Load<DialogueDatabase>(AssetName);
                    if (instance == null) { Debug.LogError("The dialogue-database.asset is missing from a resources folder!");  }
                }

                return instance;
            }
        }
        internal static string InstancePath
        {
            get
            {
                // Reads the static field as it stands rather than going through Instance, so it
                // uses whatever asset was last loaded or validated.
                return EditorInfo.GetAssetPathToFolder(instance);
            }
        }

        #endregion Internal


        #region Unity

        protected void OnValidate()
        {
            // Points the static cache at the asset being edited, so lookups made in the editor see
            // the current object.
            instance = this;
        }

        #endregion Unity


        #region Data

        /// <summary>
        /// The generated name is the string "Region" from nameof, tying these settings to the
        /// Region enum that Get takes.
        /// </summary>
        [SerializeField] internal RegionSettings regionSettings = new RegionSettings(nameof(Region));
        [Serializable]
        internal class RegionSettings : CustomEnumGeneratorBase
        {
            protected override string GeneratedFilePath
            {
                get
                {
                    return InstancePath;
                }
            }

            [Space(10)]
            [SerializeField] protected DialogueRegion[] definitions;
            internal DialogueRegion[] Definitions
            {
                get
                {
                    return definitions;
                }
            }


            protected override IEnumCodeValue[] Values
            {
                get
                {
                    return definitions;
                }
            }
            internal RegionSettings(string generatedName) : base(generatedName)
            {
                this.generatedName = generatedName;
            }

            /// <summary>
            /// Linear search that skips null slots and returns the first definition whose ID equals
            /// the enum's integer value, or null when none matches.
            /// </summary>
            public DialogueRegion Get(Region value)
            {
                foreach (DialogueRegion region in definitions)
                {
                    if (region == null)
                    {
                        continue;
                    }

                    if (region.ID == (int)value)
                    {
                        return region;
                    }
                }
                return null;
            }

            protected override void TryResolveConflicts()
            {
                if (definitions.IsNullOrEmpty())
                {
                    return;
                }

                for (int i = 0; i < definitions.Length; i++)
                {
                    for (int j = 0; j < definitions.Length; j++)
                    {
                        if (!i.Equals(j))
                        {
                            // Stops after the first conflicting pair. Entry j is replaced with a
                            // copy whose ID is raised by one if the IDs match and whose name gains
                            // "Duplicate" if the names match. Example: two entries with ID 3 named
                            // Town leave the second as ID 4, TownDuplicate. Any remaining
                            // conflict, including one the raised ID creates, waits for a later
                            // call.
                            if (definitions[i].IsConflicting(definitions[j]))
                            {
                                definitions[j] = new DialogueRegion
                                (
                                    id: definitions[j].ID == definitions[i].ID ? definitions[j].ID + 1 : definitions[j].ID,
                                    name: definitions[j].Name == definitions[i].Name ? definitions[j].Name + "Duplicate" : definitions[j].Name,
                                    icon: definitions[j].Icon
                                );
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The generated name is the string "Announcer" from nameof, matching the Announcer enum
        /// that Get takes.
        /// </summary>
        [SerializeField] internal AnnouncerSettings annoucerSettings = new AnnouncerSettings(nameof(Announcer));
        [Serializable]
        internal class AnnouncerSettings : CustomEnumGeneratorBase
        {
            protected override string GeneratedFilePath
            {
                get
                {
                    return InstancePath;
                }
            }

            [Space(10)]
            [SerializeField] protected DialogueAnnouncer[] announcers;
            internal DialogueAnnouncer[] Announcers
            {
                get
                {
                    return announcers;
                }
            }


            protected override IEnumCodeValue[] Values
            {
                get
                {
                    return announcers;
                }
            }
            internal AnnouncerSettings(string generatedName) : base(generatedName)
            {
                this.generatedName = generatedName;
            }

            /// <summary>
            /// Same lookup as RegionSettings.Get, over the announcers array.
            /// </summary>
            public DialogueAnnouncer Get(Announcer value)
            {
                foreach (DialogueAnnouncer announcer in announcers)
                {
                    if (announcer == null)
                    {
                        continue;
                    }

                    if (announcer.ID == (int)value)
                    {
                        return announcer;
                    }
                }
                return null;
            }

            protected override void TryResolveConflicts()
            {
                if (announcers.IsNullOrEmpty())
                {
                    return;
                }

                for (int i = 0; i < announcers.Length; i++)
                {
                    for (int j = 0; j < announcers.Length; j++)
                    {
                        if (!i.Equals(j))
                        {
                            if (announcers[i].IsConflicting(announcers[j]))
                            {
                                // Same one-pair repair as for regions, and the icon is carried
                                // over unchanged.
                                announcers[j] = new DialogueAnnouncer
                                (
                                    id: announcers[j].ID == announcers[i].ID ? announcers[j].ID + 1 : announcers[j].ID,
                                    name: announcers[j].Name == announcers[i].Name ? announcers[j].Name + "Duplicate" : announcers[j].Name,
                                    icon: announcers[j].Icon
                                );
                                return;
                            }
                        }
                    }
                }
            }
        }

        #endregion Data

        #region Access

        public static DialogueRegion GetRegion(Region value)
        {
            // Both static accessors go through Instance, so the first call loads the asset.
            return Instance.regionSettings.Get(value);
        }
        public static DialogueAnnouncer GetAnnouncer(Announcer value)
        {
            return Instance.annoucerSettings.Get(value);
        }

        #endregion Access

    }
}

/*
 * Keeps one shared asset, loaded lazily from a Resources folder, that holds the list of registered
 * item databases and the cached list of conflicting item IDs. Databases add themselves through
 * Register, and readers get the list from AllDatabases, which first drops entries that have become
 * null. Each change to the list is recorded with EditorUndo before it is made.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using VelsaVel.Utilities;

namespace VelsaVel.EasyInventory
{
    [CreateAssetMenu(fileName = "item-databases-manager", menuName = "EasyInventory/Internal/ItemDatabasesManager", order = 2)]
    public class ItemDatabasesManager : ScriptableObject
    {
        internal const string assetName = "item-databases-manager";

        [SerializeField] internal List<int> cachedConflictingItemIDs = new List<int>();
        [Header("These instances should be automatically set via code!")]
        [SerializeField] private List<ItemDatabase> instances = new List<ItemDatabase>();

        /// <summary>
        /// Set after the first successful Resources load. It stays null if the asset is not found,
        /// so every later access tries the load again.
        /// </summary>
        private static ItemDatabasesManager instance = null;

        internal static string DefaultAssetPath
        {
            get { return ""; }
        }

        private static ItemDatabasesManager Instance
        {
            get
            {
                // Loads the asset by assetName on first use. If the asset is missing, it logs an
                // error and returns null.
                if(instance == null)
                {
                    instance = Resources.Load<ItemDatabasesManager>(assetName);
                    if(instance == null)
                        Debug.LogError("The item-database-manager.asset is missing from a resources folder!");
                }
                return instance;
            }
        }

        /// <summary>
        /// The setter records an undo step on the manager asset before it replaces the whole list,
        /// so the new cache can be undone in the editor.
        /// </summary>
        internal static List<int> CachedConflictingItemIDs { get => Instance.cachedConflictingItemIDs; set { EditorUndo.RecordUndo(Instance); Instance.cachedConflictingItemIDs = value; } }

        internal static List<ItemDatabase> AllDatabases
        {
            get
            {
                // Walks backwards so that RemoveAt does not shift entries that have not been
                // visited yet. Databases destroyed by Unity compare equal to null and are removed
                // here. The live list is returned, not a copy.
                for (int i = Instance.instances.Count - 1; i >= 0; i--)
                {
                    if (Instance.instances[i] == null)
                        Instance.instances.RemoveAt(i);
                }

                return Instance.instances;
            }
        }
        
        public static void Register(ItemDatabase instance)
        {
            Instance.RegisterInternal(instance);
        }

        private void RegisterInternal(ItemDatabase instance)
        {
            // Null and already-present databases are ignored, so a database that registers on
            // every enable appears only once.
            if(instance != null && !instances.Contains(instance))
            {
                EditorUndo.RecordUndo(this);
                instances.Add(instance);
            }
        }

        public static void Deregister(ItemDatabase instance)
        {
            Instance.DeregisterInternal(instance);
        }

        private void DeregisterInternal(ItemDatabase instance)
        {
            // Removing a database that is not in the list does nothing and records no undo step.
            if(instance != null && instances.Contains(instance))
            {
                EditorUndo.RecordUndo(this);
                instances.Remove(instance);
            }
        }
    }
}

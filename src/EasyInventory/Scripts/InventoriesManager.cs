/*
 * Keeps one scene-wide list of inventories behind static methods, backed by a component on a
 * GameObject that is created on first need. Register creates that object, while Deregister only
 * acts if it already exists. After each add or remove the list is re-sorted by process order, and
 * slot moves walk it in that order. Save and Load wrap the list's data in a serializable Data
 * object that is passed through DataManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.EasyInventory
{
    using Utilities;
    public class InventoriesManager : MonoBehaviour
    {
        /// <summary>
        /// Serializable snapshot of the inventories' data; a null instance or list leaves
        /// inventoriesData null.
        /// </summary>
        [System.Serializable]
        internal class Data
        {
            List<Inventory.Data> inventoriesData;

            public Data (InventoriesManager instance)
            {
                if(instance != null)
                {
                    this.inventoriesData = instance.registeredInventories.GenerateData();
                }
            }

            public Data (List<Inventory> inventories)
            {
                if (inventories != null)
                {
                    this.inventoriesData = inventories.GenerateData();
                }
            }

            //  APPLY
            public void Apply(InventoriesManager instance)
            {
                if (instance != null)
                {
                    // Applies to whatever is registered at this moment, so inventories registered
                    // after Load get none of this data.
                    instance.registeredInventories.ApplyData(inventoriesData);
                }
            }

            public void Apply(List<Inventory> inventories)
            {
                if(inventories != null)
                {
                    inventories.ApplyData(inventoriesData);
                }
            }
        }

        /// <summary>
        /// Re-sorted with SortByProcessOrder after each change; TryMoveAllEnabled relies on this
        /// order.
        /// </summary>
        List<Inventory> registeredInventories = new();

        private const string instanceName = "inventories-manager";

        static InventoriesManager instance;
        /// <summary>
        /// Unity's null check also treats a destroyed manager as null, so a new GameObject is
        /// created in that case too.
        /// </summary>
        static InventoriesManager SafeInstance
        {
            get
            {
                if(instance == null)
                {
                    instance = new GameObject(instanceName).AddComponent<InventoriesManager>();
                }
                return instance;
            }
        }

        //  REGISTER INVENTORY
        public static void Register(Inventory inventory)
        {
            SafeInstance.RegisterInternal(inventory);
        }

        void RegisterInternal(Inventory inventory)
        {
            // Null and duplicates are ignored, so registering an inventory twice leaves one entry
            // and causes no extra sort.
            if (inventory != null && !registeredInventories.Contains(inventory))
            {
                registeredInventories.Add(inventory);
                SortRegisteredInventories();
            }
        }

        public static void Deregister(Inventory inventory)
        {
            // Uses the raw field so that deregistering never creates a manager just to remove from
            // an empty list.
            if(instance != null) instance.DeregisterInternal(inventory);
        }

        void DeregisterInternal(Inventory inventory)
        {
            if(inventory != null && registeredInventories.Contains (inventory))
            {
                registeredInventories.Remove(inventory);
                SortRegisteredInventories();
            }
        }

        //  REARRANGE REGISTERED INVENTORIES BY PROCESSING ORDER
        void SortRegisteredInventories()
        {
            registeredInventories = registeredInventories.SortByProcessOrder();
        }

        //  MOVE SLOT
        public static bool TryMoveAllEnabled(Slot slot, params Inventory[] exclude)
        {
            foreach (var inventory in SafeInstance.registeredInventories)
            {
                // Inventories that fail IsValidAndEnabled or match any entry in exclude are
                // skipped; the first successful TryMoveLocal ends the search.
                if (inventory.IsValidAndEnabled() && !inventory.EqualsAny(exclude))
                {
                    if (inventory.TryMoveLocal(slot, true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //  SAVE
        public static void Save(string path)
        {
            DataManager.Save(new Data(SafeInstance), path);
        }

        public static void Load(string path)
        {
            Data data = DataManager.Load<Data>(path);
            data?.Apply(SafeInstance);
        }
    }
}

/*
 * Keeps a static registry of live Inventory components, sorted by processOrder, and connects it to
 * the DataManager persistence base. GenerateData snapshots each registered inventory into
 * Inventory.Data, and ApplyData writes saved entries back onto inventories with matching unique
 * names. Inventories join through Register in Awake and leave through Deregister in OnDestroy.
 */
using VelsaVel.DataPersistence;
using System.Collections.Generic;

namespace VelsaVel.EasyInventory
{
    public class InventoriesManager : DataManager<List<Inventory.Data>>
    {
        public static List<Inventory> LoadedInventories => loaded;
        private static List<Inventory> loaded;
        public static List<Slot> GetSlotsInAllInventories()
        {
            List<Slot> result = new List<Slot>();
            // Slots come out in registry order, so inventories with a lower processOrder
            // contribute theirs first. Null inventories and null slots are skipped.
            InventoriesManager.loaded?.ForEach(inventory => 
            { 
                if(inventory != null)
                    inventory.GetAllSlots().ForEach(slot =>
                    {
                        if (slot != null)
                            result.Add(slot);
                    });
            });
            return result;
        }

        internal static void Register(Inventory toRegister)
        {
            if (toRegister == null)
                return;

            if (loaded == null)
                loaded = new List<Inventory>();

            // Destroyed entries are dropped before the duplicate check. List.Sort is not stable,
            // so inventories with equal processOrder have no guaranteed relative order.
            loaded.RemoveAll(inventory => inventory == null);

            if (!loaded.Contains(toRegister))
            {
                loaded.Add(toRegister);
                loaded.Sort((a, b) => a.processOrder.CompareTo(b.processOrder));
            }
        }

        internal static void Deregister(Inventory toDeregister)
        {
            loaded?.Remove(toDeregister);
        }

        protected override List<Inventory.Data> GenerateData()
        {
            if (LoadedInventories == null)
                return null;

            List<Inventory.Data> data = new List<Inventory.Data>();
            foreach (var inventory in LoadedInventories)
                data.Add(new Inventory.Data(inventory));

            return data;
        }

        protected override void ApplyData(List<Inventory.Data> appliedData)
        {
            if (appliedData == null || LoadedInventories == null)
                return;

            // Matching is by unique name, so one saved entry is applied to every loaded inventory
            // with that name, and entries with no match are ignored.
            foreach(var saved in appliedData)
                foreach(var i in LoadedInventories)
                    if(saved.Equals(i))
                        saved.Apply(i);
        }
    }
}

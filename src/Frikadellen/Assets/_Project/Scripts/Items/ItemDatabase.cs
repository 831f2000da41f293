using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using VelsaVel.Utilities;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace VelsaVel.EasyInventory
{
    [CreateAssetMenu(fileName = "item-database", menuName = "EasyInventory/ItemDatabase", order = 1)]
    public class ItemDatabase : ScriptableObject
    {
        internal enum SortType { ByID, ByNameAlphabetically, ByValueType, ByCustomPerkCount }
        internal enum SearchType { Default = 0, Type = 5 }

        [SerializeField] internal SortType itemsSortType;
        [SerializeField] internal ItemValueType itemsSortValueType = ItemValueType.AttackDamage;
        [SerializeField] internal SearchType searchType;
        [SerializeField] internal List<ItemDetails> items = new List<ItemDetails>();
        [SerializeField] internal ItemType searchItemType = ItemType.Weapon;
        [SerializeField] internal string searchItemsKey = "";
        [SerializeField] internal List<ItemDetails> searchedItems = new List<ItemDetails>();

        internal static ItemDatabase DefaultInstance
        {
            get
            {
                return Instances[0];
            }
        }

        internal static List<ItemDetails> AllItems
        {
            get
            {
                List<ItemDetails> items = new List<ItemDetails>();
                foreach (var db in Instances)
                    foreach (var item in db.items)
                        items.Add(item);
                return items;
            }
        }

        internal static List<int> ConflictingItemIDs { get => ItemDatabasesManager.CachedConflictingItemIDs; }

        private void EditItemSettings()
        {
            ItemSettingsManager.ShowWindow();
        }

        internal static List<ItemDatabase> Instances
        {
            get
            {
                return ItemDatabasesManager.AllDatabases;
            }
        }

        private bool ShowTooltipPreviews
        {
            get { return ItemDetails.previewTooltipsInEditor; }
            set { ItemDetails.previewTooltipsInEditor = value; }
        }

        private bool IsItemValueTypeSort
        {
            get { return itemsSortType.Equals(SortType.ByValueType); }
        }

        internal void LogAllItemsToConsole()
        {
            foreach (var item in AllItems)
                Debug.Log(item.TooltipDisplay);
        }

        private void SortItems()
        {
            EditorTools.RecordUndo(this);
            items = SortList(items, itemsSortType, itemsSortValueType);
        }

        internal List<ItemDetails> SortList(List<ItemDetails> list, SortType sortType, ItemValueType valueType = ItemValueType.Empty)
        {
            switch (sortType)
            {
                case SortType.ByID:
                    return list.OrderBy(i => i.ID).ToList();
                case SortType.ByNameAlphabetically:
                    return list.OrderBy(i => i.SafeName).ToList();
                case SortType.ByValueType:
                    return list.OrderByDescending(i => i.GetValue(valueType)).ToList();
                case SortType.ByCustomPerkCount:
                    return list.OrderByDescending(i => i.CustomPerks.Count).ToList();
            }
            return list;
        }

        private bool IsSearchTypeDefault
        {
            get { return searchType.Equals(SearchType.Default); }
        }

        private bool IsSearchValid
        {
            get
            {
                return !IsSearchKeyInvalid || (int)searchType != 0;
            }
        }

        private bool IsSearchKeyInvalid { get => (searchItemsKey == null || searchItemsKey == ""); }

        private void UpdateSearchedItems()
        {
            EditorTools.RecordUndo(this);
            switch (searchType)
            {
                case SearchType.Default:
                    searchedItems = SearchList(items, searchItemsKey);
                    break;
                case SearchType.Type:
                    searchedItems = SearchList(items, searchItemType);
                    break;
            }
        }

        internal List<ItemDetails> SearchList(List<ItemDetails> list, string key)
        {
            List<ItemDetails> results = new List<ItemDetails>();
            foreach (var item in list)
            {
                if (item.IsValid() && item.ContainsSearchKey(key))
                    results.Add(item);
            }
            return results;
        }

        internal List<ItemDetails> SearchList(List<ItemDetails> list, ItemType type)
        {
            List<ItemDetails> results = new List<ItemDetails>();
            foreach (var item in list)
            {
                if (item.IsType(type))
                    results.Add(item);
            }
            return results;
        }        

        internal static void UpdateCachedConflictingItemIDs()
        {
            List<int> conflicting = new List<int>();
            List<ItemDetails> allItems = AllItems;
            if (allItems != null && allItems.Count > 0)
            {
                for (int i = 0; i < allItems.Count; i++)
                {
                    for (int j = 0; j < allItems.Count; j++)
                    {
                        if (!i.Equals(j))
                        {
                            if (allItems[i].IsConflicting(allItems[j]))
                            {
                                if (!conflicting.Contains(allItems[i].ID))
                                    conflicting.Add(allItems[i].ID);
                                if (!conflicting.Contains(allItems[j].ID))
                                    conflicting.Add(allItems[j].ID);
                            }
                        }
                    }
                }
            }
            ItemDatabasesManager.CachedConflictingItemIDs = conflicting;
            if (conflicting.Count > 0)
            {
                string errorMSG = "The following items are conflicting: ";
                foreach (var item in conflicting)
                    errorMSG += "\n[" + item + "] - (" + GetItem(item).SafeName + ")";
                Debug.LogError(errorMSG, DefaultInstance);
            }
            else
                Debug.Log("No conflicting items were found in any database!");
        }

        private void OnEnable()
        {
            ItemDatabasesManager.Register(this);
        }

        #region Statics

        public static ItemDetails GetItem(int id)
        {
            foreach (var db in Instances)
            {
                foreach (var item in db.items)
                {
                    if (item != null && item.Equals(id))
                        return item;
                }
            }
            return null;
        }

        public static ItemDetails GetItemFromIcon(Sprite icon)
        {
            if (icon != null)
            {
                foreach (var db in Instances)
                {
                    foreach (var item in db.items)
                    {
                        if (item != null && item.Icon != null && item.Icon.Equals(icon))
                            return item;
                    }
                }
            }
            return null;
        }

        public static ItemDetails GetRandomItem()
        {
            return AllItems.GetRandomElement();
        }

        public static GameObject[] InstantiateItemPrefabs(int itemID, int count, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject[] instantiated = new GameObject[count];
            for (int i = 0; i < count; i++)
                instantiated[i] = InstantiateItemPrefab(itemID, position, rotation);
            return instantiated;
        }

        public static GameObject InstantiateItemPrefab(int itemID, Vector3? position = null, Quaternion? rotation = null)
        {
            Vector3 _position = (position.HasValue ? position.Value : Vector3.zero);
            Quaternion _rotation = (rotation.HasValue ? rotation.Value : Quaternion.identity);
            GameObject instantiatedPrefab = GetItem(itemID)?.PrefabReference;
            if (instantiatedPrefab == null)
            {
                instantiatedPrefab = ItemSettingsManager.BaseInstantiatedItemPrefab;
                GameObject _object = Instantiate(instantiatedPrefab, _position, _rotation);
                _object.GetComponentInChildren<GiveItemNew>().ChangeItem(itemID, true, true);
                return _object;
            }
            return Instantiate(instantiatedPrefab, _position, _rotation);
        }

        public static void RecordUndoToDefaultInstance()
        {
            EditorUndo.RecordUndo(DefaultInstance);
        }

        #endregion
    }
}

/*
 * Keeps one shared chest window and the list of every storage that has registered with it.
 * InteractableStorage objects call Register to join the list and the static SetActive to open or
 * close the window for themselves. Closing by button, exit input or deactivation also hides the
 * active storage. The registered list drives saving and loading: Data snapshots each storage in
 * list order and offers every saved entry back to every storage. The legacy path moves old
 * per-chest items into the nearest registered storage, or spawns them in the world when they don't
 * fit.
 */
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.Utilities;

public class ChestsManager : BasicUI
{
    /// <summary>
    /// Assigned in Awake; every static member does nothing, or reports false, until a manager has
    /// woken.
    /// </summary>
    private static ChestsManager instance;

    public static System.Action onClose;

    [SerializeField] private ChestWindow genericChestWindow;

    /// <summary>
    /// The storage the window was last opened or closed for; it is hidden whenever the manager
    /// closes or goes inactive.
    /// </summary>
    private InteractableStorage activeStorage;
    private List<InteractableStorage> registeredStorages = new List<InteractableStorage>();

    public static bool IsAnyVisible
    {
        get { return instance != null && instance.IsVisible; }
    }

    #region NORMAL
    protected override void Awake()
    {
        // Set before base.Awake so static calls made during the base setup already find this
        // manager, then the window starts hidden.
        instance = this;
        base.Awake();
        SetActive(false);
    }

    protected override void OnValidExitInputDown()
    {
        base.OnValidExitInputDown();

        // The close only happens while the window is visible, so the exit input is consumed only
        // when it has something to close.
        if (IsAnyVisible)
        {
            UseCurrentInputEvent();
            OnCloseButton();
        }
    }

    public override void SetActive(bool value)
    {
        base.SetActive(value);
        gameObject.SetActiveSafe(value);
    }

    protected override void OnActiveStateChanged(bool isActive)
    {
        base.OnActiveStateChanged(isActive);

        // Covers deactivation by any route, not only the close button, so the storage is never
        // left open with the window gone.
        if (!isActive && activeStorage != null)
        {
            activeStorage.Hide();
        }
    }

    public void OnCloseButton()
    {
        if (activeStorage != null)
        {
            activeStorage.Hide();
        }
        SetActive(false);
    }
    #endregion NORMAL

    #region INTERACTABLE STORAGE
    public static void SetActive(bool value, InteractableStorage storage)
    {
        // Acts only when the requested state differs from the current visibility, so repeated open
        // or close calls are ignored and the first opened storage stays active. Opening needs a
        // non-null storage because its colour is read.
        if (instance != null && IsAnyVisible != value)
        {
            instance.activeStorage = storage;

            if (value)
            {
                instance.genericChestWindow.Show(storage, storage.UserInterfaceColor);
                instance.SetActive(true);
            }
            else
            {
                instance.SetActive(false);
            }
        }
    }

    public static void Register(InteractableStorage storage)
    {
        // Null and duplicate storages are rejected, so each storage appears at most once and is
        // saved once.
        if (instance != null
            && storage != null
            && !instance.registeredStorages.Contains(storage))
        {
            instance.registeredStorages.Add(storage);
        }
    }
    #endregion INTERACTABLE STORAGE

    #region LEGACY
    private InteractableStorage GetClosestStorage(Vector3 position)
    {
        InteractableStorage closestStorage = null;
        // -1 marks that nothing has been measured yet. Vector2.Distance drops z, so a storage at
        // (3,4,0) is 5 from (0,0,9).
        float closestDistance = -1.0f;

        foreach (var storage in registeredStorages)
        {
            if (storage != null)
            {
                float distance = Vector2.Distance(storage.transform.position, position);

                if (closestDistance < 0 || distance < closestDistance)
                {
                    closestStorage = storage;
                    closestDistance = distance;
                }
            }
        }
        return closestStorage;
    }

    /// <summary>
    /// To be deprecated. Moves inventory from active scene into scene 0, needed because chests no longer pass
    /// data between scenes.
    /// </summary>
    public static void TryLoadLegacyChestData(List<ChestSaveData> legacyData, BaseGameObejct[] legacyChests)
    {
        if (instance != null)
        {
            instance.TryLoadLegacyChestDataInternal(legacyData, legacyChests);
        }
    }

    /// <summary>
    /// To be deprecated. Moves inventory from active scene into scene 0, needed because chests no longer pass
    /// data between scenes.
    /// </summary>
    private void TryLoadLegacyChestDataInternal(List<ChestSaveData> legacyData, BaseGameObejct[] legacyChests)
    {
        foreach (var legacyChest in legacyChests)
        {
            if (legacyChest != null)
            {
                foreach (var chestData in legacyData)
                {
                    // Only the first data entry whose guid matches is used for a chest; the break
                    // below stops the search.
                    if (chestData != null && chestData.guid.Equals(legacyChest.guid))
                    {
                        var closestStorage = GetClosestStorage(legacyChest.transform.position);

                        foreach (var itemData in chestData.items)
                        {
                            // Entries with a non-positive id or count are ignored entirely.
                            if (itemData.itemID > 0 && itemData.itemCount > 0)
                            {
                                int itemCount = itemData.itemCount;

                                if (closestStorage != null)
                                {
                                    // An item the storage already holds is skipped rather than
                                    // merged, so it neither goes in nor spawns.
                                    if (!closestStorage.Contains(itemData.itemID))
                                    {
                                        // itemCount is passed by ref; whatever remains in it
                                        // afterwards is treated as the amount that did not fit.
                                        closestStorage.Inventory.Add(itemData.itemID, ref itemCount);
                                    }
                                    else
                                    {
                                        itemCount = 0; // skip
                                    }

                                    if (itemCount < 1)
                                    {
                                        continue;
                                    }
                                }

                                // Reached with the full count when no storage is registered, or
                                // with the remainder that did not fit; those items spawn 2 units
                                // above the old chest.
                                if (itemCount > 0)
                                {
                                    VelsaVel.EasyInventory.ItemDatabase.InstantiateItemPrefabs(
                                        (int)itemData.itemID,
                                        itemCount,
                                        legacyChest.transform.position + new Vector3(0f, 2f, 0f));
                                }

                            }
                        }
                        break;
                    }
                }
            }
        }
    }
    #endregion LEGACY

    #region SAVING
    internal static Data GetSaveData()
    {
        return new Data(instance);
    }

    internal static void ApplySaveData(Data data)
    {
        if (data != null && instance != null)
        {
            data.Apply(instance);
        }
    }

    /// <summary>
    /// Do not modify this clas or the order that the data is saved, else saves will break.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        /// <summary>
        /// Field order and type make up the save format, per the note above.
        /// </summary>
        private List<InteractableStorage.Data> storageData;

        public Data(ChestsManager instance)
        {
            storageData = new List<InteractableStorage.Data>();

            // Storages that are null at save time are skipped, so the list can be shorter than the
            // registered list.
            if (instance != null && !instance.registeredStorages.IsNullOrEmpty())
            {
                foreach (var storage in instance.registeredStorages)
                {
                    if (storage != null)
                    {
                        storageData.Add(new InteractableStorage.Data(storage));
                    }
                }
            }
        }

        public void Apply(ChestsManager instance)
        {
            if (instance != null && !instance.registeredStorages.IsNullOrEmpty() && !storageData.IsNullOrEmpty())
            {
                foreach (var storage in instance.registeredStorages)
                {
                    if (storage != null)
                    {
                        // Each saved entry is offered to each live storage; TryApply decides
                        // whether an entry belongs to that storage.
                        foreach (var data in storageData)
                        {
                            if (data != null)
                            {
                                data.TryApply(storage);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion SAVING
}

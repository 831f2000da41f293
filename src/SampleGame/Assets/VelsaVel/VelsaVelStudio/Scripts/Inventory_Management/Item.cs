/*
 * Holds one stack of an item: its details looked up from ItemDatabase by ID, a use counter, and a
 * count that reads back as at least 0. Item.Data takes a snapshot of these fields and restores
 * them, and Discard turns a count into world objects. ItemExtensions provides checks that tolerate
 * null items.
 */
using UnityEngine;

namespace VelsaVel.EasyInventory { 
  // Generic Item class to be used as a reference for treating each item like an object for the player's inventory
  [System.Serializable]
  public class Item {
    protected ItemDetails details = null;
    protected int timesUsed = 0;
    private int count = 0;

    public int ID {
      get {
        return details == null ? 0 : details.ID;
      }
      protected set {
        // Setting ID replaces details with the database entry, so ID reads back from those
        // details, or gives 0 when they are null.
        details = ItemDatabase.GetItem(value);
      }
    }
    public ItemDetails Details { get { return details; } }
    public int TimesUsed { 
      get { 
        return timesUsed; 
      } 
      set {
        timesUsed = value;
      }
    }
    public int Count {
      get {
        // A negative stored count reads as 0, but the raw field can still hold the negative value.
        return count < 0 ? 0 : count;
      }
      set {
        count = value;
      }
    }
    public Item() { }
    public Item(int id) { details = ItemDatabase.GetItem(id); }
    public Item(int id, int count) {
      details = ItemDatabase.GetItem(id);
      this.count = count;
    }

    /// <summary>
    /// Plays the discard audio once per unit, for example three times for a count of 3, then
    /// instantiates the prefabs.
    /// </summary>
    public static GameObject[] Discard(int itemID, int count, Vector3 position, bool playAudio = true) {
      if(playAudio) {
        for (int i = 0; i < count; i++)
          Inventory.PlayDiscardAudio();
      }
      return ItemDatabase.InstantiateItemPrefabs(itemID, count, position);
    }

    [System.Serializable]
    internal struct Data {
      private int id;
      private int timesUsed;
      private int count;
      public Data(int id, int timesUsed, int count) {
        this.id = id;
        this.timesUsed = timesUsed;
        this.count = count;
      }
      /// <summary>
      /// A null item is stored with -1 in every field. The raw count field is copied, so a negative
      /// count survives the snapshot.
      /// </summary>
      public Data(Item instance) {
        if (instance != null) {
          this.id = instance.ID;
          this.timesUsed = instance.timesUsed;
          this.count = instance.count;
        }
        else {
          id = -1;
          timesUsed = -1;
          count = -1;
        }
      }
      public void Apply(Item instance) {
        if (instance != null) {
          instance.ID = this.id;
          instance.timesUsed = this.timesUsed;
          instance.count = this.count;
        }
      }
    }
  }

  public static class ItemExtensions {
    public static ItemNameID TryGetItemNameID(this Item item) => item.IsNullOrEmpty() ? ItemNameID.NULL : item.Details.NameID;
    /// <summary>
    /// An item counts as empty when it is null or its Count is 0 or below.
    /// </summary>
    public static bool IsNullOrEmpty(this Item item) => item.IsNull() || item.Count <= 0;
    public static bool IsNull(this Item item) => item == null || item.Details == null || (item.Details != null && item.Details.Name == "");
    public static bool AreSameID(this Item item, Item compare) {
      if (!item.IsNullOrEmpty() && !compare.IsNullOrEmpty())
        return item.ID.Equals(compare.ID);
      return false;
    }
  }
}

/*
 * Serializable record pairing a chest's GUID with its items; the constructor keeps the passed list
 * itself, not a copy.
 */
using System.Collections.Generic;

[System.Serializable]
public class ChestSaveData
{
    public string guid;
    public List<ItemSaveData> items = new List<ItemSaveData>();

    public ChestSaveData(List<ItemSaveData> items, string guid)
    {
        this.items = items;
        this.guid = guid;
    }
}

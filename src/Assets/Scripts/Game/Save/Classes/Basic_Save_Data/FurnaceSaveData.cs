/*
 * Serializable furnace state: GUID, progress and items. Like the chest record, it keeps the passed
 * list by reference.
 */
using System.Collections.Generic;

[System.Serializable]
public class FurnaceSaveData
{
    public float currentProgress;
    public string guid;
    public List<ItemSaveData> items = new List<ItemSaveData>();

    public FurnaceSaveData(List<ItemSaveData> items, float currentProgress, string guid)
    {
        this.items = items;
        this.currentProgress = currentProgress;
        this.guid = guid;
    }
}

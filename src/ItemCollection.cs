/*
 * Tracks which of twelve collectible items are unlocked in one static array, and every frame greys
 * out the matching images of the scene instance. Awake registers the instance and loads the saved
 * flags 0.55 s later. Load always ends with Save, so a file is written even when none existed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class ItemCollection : MonoBehaviour
{
    public static ItemCollection instance;
    /// <summary>
    /// Fixed at 12 entries; Load never resizes it.
    /// </summary>
    public static bool[] itemCollectionUnlocked = new bool[12];

    public Image[] itemCollection;

    void Awake()
    {
        ItemCollection.instance = this;
        this.Invoke("LoadRedirect", 0.55f);
    }

    void Update()
    {
        this.ItemCollectionCheck();
    }

    void LoadRedirect()
    {
        ItemCollection.Load();
    }

    public void ItemCollectionCheck()
    {
        for (int i = 0; i < this.itemCollection.Length; i++)
        {
            if (this.itemCollection[i] != null && i < ItemCollection.itemCollectionUnlocked.Length)
            {
                // Unlocked items draw at full colour, while locked ones are grey and mostly
                // transparent.
                if (ItemCollection.itemCollectionUnlocked[i]) { this.itemCollection[i].color = new Color(1, 1, 1, 1); }
                else { this.itemCollection[i].color = new Color(0.64f, 0.64f, 0.64f, 0.28f); }
            }
        }
    }

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = SData.CreateRoot("Item Collection Data.secure");
        ItemCollectionSaveData data = new ItemCollectionSaveData();
        // Cloned so the saved object holds a snapshot rather than the live static array.
        data.itemCollectionUnlocked = (bool[])ItemCollection.itemCollectionUnlocked.Clone();
        bf.Serialize(file, data);
        file.Close();
    }

    public static void Load()
    {
        if (SData.ExistsRoot("Item Collection Data.secure"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Only ItemCollectionSaveData and bool[] may appear in the file.
            bf.Binder = new SaveDataBinder(typeof(ItemCollectionSaveData), typeof(bool[]));
            FileStream file = SData.OpenRoot("Item Collection Data.secure");
            ItemCollectionSaveData data = (ItemCollectionSaveData)bf.Deserialize(file);
            file.Close();
            // Copies only the overlap: a saved array of 10 fills indexes 0–9 and leaves 10 and 11
            // unchanged, and extra saved entries are ignored.
            for (int i = 0; i < ItemCollection.itemCollectionUnlocked.Length; i++)
            {
                if (i < data.itemCollectionUnlocked.Length) { ItemCollection.itemCollectionUnlocked[i] = data.itemCollectionUnlocked[i]; }
            }
        }
        ItemCollection.Save();
    }
}

/*
 * Caches item icon sprites by their Resources path in a list. Before the first scene loads, each
 * sprite under ItemIcons is added once. GetIcon searches linearly, and on a miss it loads and
 * caches the requested path.
 */
using System.Collections.Generic;
using UnityEngine;

public static class IconDatabase
{
    private static List<SpriteData> database = new();

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void InitializeDatabase()
    {
        foreach (Sprite sprite in Resources.LoadAll<Sprite>("ItemIcons"))
        {
            // The key is "ItemIcons/" plus the sprite name, which is the path callers must pass to
            // GetIcon to get a cache hit.
            if (sprite != null)
                InitializeIcon("ItemIcons/" + sprite.name);
        }
    }

    public static Sprite GetIcon(string resourcesPath)
    {
        foreach (SpriteData data in database)
        {
            if (data != null && data.resourcesPath == resourcesPath)
            {
                return data.sprite;
            }
        }

        // A miss caches even a null result, so later lookups of a missing path return null without
        // loading again.
        return AddIcon(resourcesPath);
    }

    private static void InitializeIcon(string resourcesPath)
    {
        if (ExistsInDatabase(resourcesPath) == false)
            AddIcon(resourcesPath);
    }

    private static bool ExistsInDatabase(string resourcesPath)
    {
        foreach (SpriteData data in database)
        {
            if (data != null && data.resourcesPath == resourcesPath)
            {
                return true;
            }
        }
        return false;
    }

    private static Sprite AddIcon(string resourcesPath)
    {
        Sprite loadedSprite = Resources.Load<Sprite>(resourcesPath);
        // Adds an entry without checking for duplicates; InitializeIcon checks first and GetIcon
        // only adds after a miss.
        database.Add(new SpriteData(loadedSprite, resourcesPath));
        return loadedSprite;
    }
}

/// <summary>
/// Pairs a loaded sprite with the path used as its lookup key.
/// </summary>
internal class SpriteData
{
    public Sprite sprite;
    public string resourcesPath;

    public SpriteData(Sprite sprite, string resourcesPath)
    {
        this.sprite = sprite;
        this.resourcesPath = resourcesPath;
    }
}

/*
 * Caches prefab references in a list and instantiates copies from them. Lookups go by Resources
 * path or by object reference. A miss creates a new cache entry, loading from Resources for paths,
 * so each non-empty path is loaded once. PrefabType values are turned into paths under the items
 * folder.
 */
using System.Collections.Generic;
using UnityEngine;

// ----- Prefab Manager ----- (PrefabManager.cs)
// Loads prefabs once, caches them and instantiates them on request.
public static class PrefabManager
{
    // -- Runtime
    private static List<Item> database = new List<Item>();


    // ----- Callables -----
    public static Object Instantiate(string path, Vector2? position = null) => GetSafeItemFromDatabase(path).Instantiate(position);
    public static Object Instantiate(Object reference, Vector2? position = null, Quaternion? rotation = null) => GetSafeItemFromDatabase(reference).Instantiate(position);
    /// <summary>
    /// Only MoneyBag has a path; any other type returns null without touching the cache.
    /// </summary>
    public static Object Instantiate(PrefabType type, Vector2? position = null)
    {
        string root = "Prefabs/Items/";

        switch (type)
        {
            case PrefabType.MoneyBag:
                return Instantiate(root + "MoneyBag", position);
            default:
                return null;
        }
    }

    // ----- Streamlines -----
    private static Item GetSafeItemFromDatabase(string path)
    {
        // Search and return
        foreach (Item item in database)
        {
            // Entries created from a reference have no path, so a path lookup never returns them.
            if (item != null && item.Equals(path))
            {
                return item;
            }
        }

        // Not found, create new, register, and return it
        Item result = new Item(path);
        database.Add(result);
        return result;
    }

    private static Item GetSafeItemFromDatabase(Object reference)
    {
        // Search and return
        foreach (Item item in database)
        {
            if (item != null && item.Equals(reference))
            {
                return item;
            }
        }

        // Not found, create new, register, and return it
        Item result = new Item(reference);
        database.Add(result);
        return result;
    }


    // ----- Classes -----
    private class Item
    {
        // Data
        private string resourcesPath;
        private Object reference;


        // ----- Constructors -----
        public Item(string path)
        {
            resourcesPath = path;
            reference = Resources.Load(path);
        }
        public Item(Object reference)
        {
            this.reference = reference;
        }

        // ----- Callables -----
        public bool EqualsAny(string path, Object reference) => Equals(path) || Equals(reference);

        public bool Equals(string path)
        {
            // Null or empty paths never match, so a request with one adds a fresh entry on every
            // call.
            return path != null && path != "" && resourcesPath != null && resourcesPath != "" && resourcesPath.Equals(path);
        }

        public bool Equals(Object reference)
        {
            return reference != null && this.reference != null && this.reference.Equals(reference);
        }

        public Object Instantiate(Vector2? position = null)
        {
            // The optional 2D position becomes a 3D position with z set to 0 and defaults to the
            // origin. Rotation is always identity.
            return Object.Instantiate(reference, position ?? Vector2.zero, Quaternion.identity);
        }
    }
}

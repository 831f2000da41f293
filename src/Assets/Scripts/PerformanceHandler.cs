/*
 * Answers whether given bounds lie within a range of any active loader object, kept in two lists.
 * Instance lazily creates a handler GameObject when none exists. Awake claims the singleton slot
 * or destroys a duplicate, then scans tagged objects 0.01 seconds later. Collider-only loaders can
 * also be registered and removed at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerformanceHandler : MonoBehaviour
{
    private static PerformanceHandler instance;
    
    private static PerformanceHandler Instance
    {
        get
        {
            // AddComponent runs Awake before returning, so the new component has already claimed
            // the slot and scheduled its scan.
            if (instance == null) instance = new GameObject("performance-handler").AddComponent<PerformanceHandler>();
            return instance;
        }
    }

    private List<GameObject> loaders = new List<GameObject>();
    private List<GameObject> loadersCollidersOnly = new List<GameObject>();
    
    public static List<GameObject> Loaders
    {
        get
        {
            // Reading this adds the player if missing; IsNearAnyLoader uses the list directly, so
            // the player is checked there only after Loaders was read once.
            if(!Instance.loaders.Contains(Player.GameObject)) Instance.loaders.Add(Player.GameObject);
            return Instance.loaders;
        }
    }
    
    public static List<GameObject> ColliderLoaders
    {
        get
        {
            return Instance.loadersCollidersOnly;
        }
    }

    void Awake()
    {
        SingletonCheck();
        Invoke("GetLoaders", 0.01f);
    }
    
    private void SingletonCheck()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void GetLoaders()
    {
        // Add loaders
        GameObject[] temp = GameObject.FindGameObjectsWithTag("Loader");
        if(temp != null)
        {
            foreach (GameObject g in temp)
            {
                // The null and duplicate checks let a later scan run without doubling entries.
                if (g != null && !loaders.Contains(g))
                {
                    loaders.Add(g);
                }
            }
        }
        
        // Add collider-only loaders
        GameObject[] temp2 = GameObject.FindGameObjectsWithTag("LoaderCollidersOnly");
        if(temp2 != null)
        {
            foreach (GameObject g in temp2)
            {
                if (g != null && !loadersCollidersOnly.Contains(g))
                {
                    loadersCollidersOnly.Add(g);
                }
            }
        }
    }

    public static bool IsNearAnyLoader(Bounds bounds, float range = 5)
    {
        return Instance.IsNearAnyItemInternal(Instance.loaders, bounds, range);
    }

    public static bool IsNearAnyColliderLoader(Bounds bounds, float range = 5)
    {
        return Instance.IsNearAnyItemInternal(Instance.loadersCollidersOnly, bounds, range);
    }

    private bool IsNearAnyItemInternal(List<GameObject> list, Bounds bounds, float range = 5)
    {
        foreach (GameObject g in list)
        {
            if (g != null && g.activeInHierarchy)
            {
                Vector2 position = g.transform.position;
                // A point inside the bounds gives distance 0. Example: bounds at the origin with
                // extents 1 and a loader at (4, 0) give closest point (1, 0) and distance 3,
                // within 5; a loader at (7, 0) gives 6.
                float d = Vector2.Distance(bounds.ClosestPoint(position), position);
                if (d <= range) return true;
            }
        }

        return false;
    }

    public static void RegisterColliderLoader(GameObject gameObject)
    {
        Instance.RegisterColliderLoaderWork(gameObject);
    }

    private void RegisterColliderLoaderWork(GameObject gameObject)
    {
        if (gameObject != null && !loadersCollidersOnly.Contains(gameObject))
        {
            loadersCollidersOnly.Add(gameObject);
        }
    }
    
    public static void DeregisterColliderLoader(GameObject gameObject)
    {
        // Reads the field rather than Instance, so deregistering never creates a handler and does
        // nothing when none is set.
        instance?.DeregisterColliderLoaderWork(gameObject);
    }

    private void DeregisterColliderLoaderWork(GameObject gameObject)
    {
        if (gameObject != null && loadersCollidersOnly.Contains(gameObject))
        {
            loadersCollidersOnly.Remove(gameObject);
        }
    }
}

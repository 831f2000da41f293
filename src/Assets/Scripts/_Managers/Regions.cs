/*
 * Keeps a static list of checkpoints that register and deregister themselves, and answers which
 * checkpoint belongs to a region; region icons come from WorldMap.
 */
using System.Collections.Generic;
using UnityEngine;

public class Regions : MonoBehaviour
{
    // ----- Runtime -----
    // Data
    private static Regions instance;
    private static Regions Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("regions-manager").AddComponent<Regions>();
            }
            return instance;
        }
    }

    // Checkpoints
    private static List<Checkpoint> registeredCheckpoints = new List<Checkpoint>();



    // ----- Modules -----
    // Checkpoints
    public static void Register(Checkpoint item) => registeredCheckpoints.Add(item);
    public static void Deregister(Checkpoint item) => registeredCheckpoints.Remove(item);

    // Callables
    public static Checkpoint GetCheckpoint(Region region)
    {
        foreach (Checkpoint registeredCheckpoint in registeredCheckpoints)
        {
            // Returns the first match in registration order and skips null entries. Returns null
            // when no checkpoint for the region is registered. Register does not check for
            // duplicates.
            if (registeredCheckpoint != null && registeredCheckpoint.Region == region)
            {
                return registeredCheckpoint;
            }
        }
        return null;
    }

    //-- Display
    public static Sprite GetIcon(Region region) => WorldMap.GetIcon(region);
}

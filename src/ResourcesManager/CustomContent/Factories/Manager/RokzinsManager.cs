using System.Collections.Generic;
using UnityEngine;
using static System.Linq.Enumerable;
using static GameManagerDim;

/// <summary>
/// Manages all rokzins.
/// </summary>
public class RokzinsManager : MonoBehaviour {

    private static RokzinsManager instance;
    private static RokzinsManager Instance {
        get {
            // Lazily created on first access, the same as the florps manager.
            if (instance == null) instance = new GameObject("rokzins-manager").AddComponent<RokzinsManager>();
            return instance;
        }
    }

    // A list of all rokzins. Grows dynamically when a new rokzin is registered.
    private List<Rockzin> rokzinDatabase = new List<Rockzin>();

    // The current active rokzins.
    public static List<Rockzin> ActiveRokzins => Instance.rokzinDatabase.GetAllActive();

    // Registers a rokzin.
    public static void Register(Rockzin value) => Instance?.RegisterInternal(value);
    private void RegisterInternal (Rockzin value) {
        // Null and duplicate registrations are ignored.
        if (value != null && !rokzinDatabase.Contains(value)) rokzinDatabase.Add(value);
    }

    // Deregisters a rokzin.
    public static void Deregister(Rockzin value) => instance?.DeregisterInternal(value);
    private void DeregisterInternal (Rockzin value) {
        if (value != null && rokzinDatabase.Contains(value)) rokzinDatabase.Remove(value);
    }

    // Returns the closest active rokzin.
    public static Rockzin GetClosestActiveRokzin(Vector2 position) => Instance?.rokzinDatabase.GetClosest(position);

}

using System.Collections.Generic;

using UnityEngine;
using static System.Linq.Enumerable;
using static GameManagerDim;
using static GeneralUpdateDim;

/// <summary>
/// A manager to handle all flourps in the game
/// </summary>
public class FlorpsManager : MonoBehaviour {

    private static FlorpsManager instance;
    private static FlorpsManager Instance {
        get {
            // Created on first access, so every static call except Deregister can spawn the
            // manager object.
            if (instance == null) instance = new GameObject("florps-manager").AddComponent<FlorpsManager>();
            return instance;
        }
    }

    // A list of all florps. Grows dynamically when a new florp is registered.
    private List<FlorpHealth> florpDatabase = new List<FlorpHealth>();

    // The current active florps.
    public static List<FlorpHealth> ActiveFlorps => Instance.florpDatabase.GetAllActive();

    // Registers a florp.
    public static void Register(FlorpHealth value) => Instance.RegisterInternal(value);
    private void RegisterInternal(FlorpHealth value) {
        // Null and duplicate registrations are ignored.
        if (value != null && !florpDatabase.Contains(value)) florpDatabase.Add(value);
    }

    // Deregisters a florp.
    public static void Deregister(FlorpHealth value) => instance?.DeregisterInternal(value);
    private void DeregisterInternal(FlorpHealth value) {
        if (value != null && florpDatabase.Contains(value)) florpDatabase.Remove(value);
    }

    // Returns the closest active florp.
    public static FlorpHealth GetClosestActiveFlorp(Vector2 position) => Instance.florpDatabase.GetClosest(position);

    // Relocates all florps to the core cave and destroys them.
    public static void MoveAllFlorpsToCoreCave()  => Instance.MoveAllFlorpsToCoreCaveInternal();
    private void MoveAllFlorpsToCoreCaveInternal() {
        foreach (var florp in florpDatabase) {
            if (florp != null) {
                // Set position.
                florp.transform.position = new Vector2(2162f + CRandom.Range(-4f, 4f), 441f + CRandom.Range(2f, 4f));
                // Destroy is deferred to the end of the frame, so any deregistration it triggers
                // does not change the list during this loop.
                Destroy(florp.gameObject);
            }
        }
    }

}

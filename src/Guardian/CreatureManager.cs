using System.Collections.Generic;

using UnityEngine;
using static GeneralUpdateDim;

// Handles all creatures.
public class CreatureManager : MonoBehaviour {

    /// <summary>
    /// Duplicates are never added. Destroyed creatures stay in the list and are skipped by Unity's
    /// null comparison.
    /// </summary>
    private List<BaseCreature> registeredCreatures = new List<BaseCreature>();

    private static CreatureManager instance;
    public static CreatureManager getInstance => instance;

    // Initializes variables.
    private void InitializeVariables() {
        // The most recent manager replaces any earlier one. Every static entry point does nothing
        // while this is unset.
        instance = this;
    }

    // Awake is called when the script is loaded.
    private void Awake() {
        InitializeVariables();
        // The first refresh runs 0.5 s after Awake. SignalSceneChanged ignores calls until
        // sceneUpTime passes the same 0.5 s, so this covers that window.
        Invoke("RefreshAllCreaturesLoadState", 0.5f);
    }

    // Saves the creatures.
    public static BaseCreatureData[] Save() {
        // Returns null rather than an empty array when no manager exists. Creatures that opt out
        // of the manager save system are left out.
        if (instance != null) {
            var dataList = new List<BaseCreatureData>();
            foreach (var creature in instance.registeredCreatures) {
                if (creature != null && creature.UseCreatureManagerSaveSystem) {
                    dataList.Add(creature.Save());
                }
            }
            return dataList.ToArray();
        }
        return null;
    }

    // Loads all creature data into the matching creatures.
    public static void Load(BaseCreatureData[] allData) {
        // Data is matched to creatures by guid and the first matching entry wins. Creatures with
        // no entry keep their current state, and a null array makes this a no-op.
        if (instance != null && allData != null) {
            foreach (var creature in instance.registeredCreatures) {
                if (creature != null) {
                    foreach (var data in allData) {
                        if (data != null && data.guid == creature.UniqueIdentifier && creature.UseCreatureManagerSaveSystem) {
                            creature.Load(data);
                            break;
                        }
                    }
                }
            }
        }
    }

    // Registers a creature.
    public static void Register(BaseCreature creature) {
        if (instance != null) instance.Add(creature);
    }

    // Signals that a scene has changed.
    public static void SignalSceneChanged() {
        // Calls in the first 0.5 s of a scene are dropped, because the delayed refresh from Awake
        // still runs after that.
        if (instance != null && GameInfo.sceneUpTime > 0.5f) instance.RefreshAllCreaturesLoadState();
    }

    // Refreshes the states of all creatures whether the creatures should be loaded or unloaded.
    private void RefreshAllCreaturesLoadState() {
        foreach (var creature in registeredCreatures) {
            if (creature != null) creature.RefreshLoadState();
        }
    }

    // Registers a creature.
    private void Add(BaseCreature creature) {
        if (!IsRegistered(creature)) registeredCreatures.Add(creature);
    }

    // Returns true if the target creature is registered.
    private bool IsRegistered(BaseCreature creature) => registeredCreatures.Contains(creature);

}

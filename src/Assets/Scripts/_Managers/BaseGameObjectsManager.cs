/*
 * Keeps a list of registered scene objects and the GUIDs of objects reported as destroyed, then
 * restores their state from saved data. Objects add themselves through Register, which creates the
 * manager GameObject on first use, and report removal through RegisterAsDestroyed. GetSaveData
 * takes a snapshot of every live registered object into a Data instance. ApplySaveData passes that
 * snapshot to LoadLegacyData, which first destroys objects whose GUIDs were saved as destroyed,
 * then applies position, rotation, active state and layer to the rest by GUID. Loading only
 * reaches objects that are already registered, so registration must happen before saved data is
 * applied.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using VelsaVel;
using VelsaVel.Utilities;

// ----- Base GameObjects Manager ----- (BaseGameObjectsManager.cs)
// Registers data to prevent loss when being loaded.
public class BaseGameObjectsManager : MonoBehaviour
{
    // Data
    private static BaseGameObjectsManager instance;
    private static BaseGameObjectsManager SafeInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("base-gameobjects-manager").AddComponent<BaseGameObjectsManager>();
            }
            return instance;
        }
    }


    // -- Runtime
    // Data
    private List<BaseGameObejct> registeredObjects = new List<BaseGameObejct>();
    private List<string> registeredDestroyedObjectGUIDS = new List<string>();


    // ----- Modules -----
    public static void Register(BaseGameObejct obj)
    {
        // Null objects and repeats are skipped, so each object appears once however often it
        // registers.
        if (obj != null && !SafeInstance.registeredObjects.Contains(obj))
        {
            SafeInstance.registeredObjects.Add(obj);
        }
    }
    public static void RegisterAsDestroyed(BaseGameObejct obj)
    {
        // Uses the raw instance rather than SafeInstance, so a destroy report made before any
        // object registered is dropped instead of creating a manager. Removing the object from the
        // list keeps it out of later snapshots.
        if (obj != null && instance != null && !instance.registeredDestroyedObjectGUIDS.Contains(obj.guid))
        {
            instance.registeredDestroyedObjectGUIDS.Add(obj.guid);
            instance.registeredObjects.Remove(obj);
        }
    }


    // Loading
    public static void LoadLegacyData(List<GameObjectSaveData> legacyData, List<string> legacyDestroyedGUIDS)
    {
        // Step 1: Destroy all objects who are dead, and have no way to be recreated at the moment.
        if (!legacyDestroyedGUIDS.NullOrEmpty())
        {
            foreach (string guid in legacyDestroyedGUIDS)
            {
                // Ignore empty
                if (guid.IsNullOrEmpty()) continue;

                // Search
                foreach (BaseGameObejct registeredObj in SafeInstance.registeredObjects)
                {
                    // Destroy the object
                    if (registeredObj != null && guid.Equals(registeredObj.guid))
                    {
                        // Unity's Destroy takes effect at the end of the frame, and the object
                        // stays in registeredObjects, so step 2 can still match and update it in
                        // the same call. The inner loop has no break, so every registered object
                        // sharing the GUID is destroyed.
                        Destroy(registeredObj.gameObject);
                    }
                }
            }
        }

        // Step 2: Load remaining instances of game objects (which must not be destroyed)
        if (!legacyData.IsNullOrEmpty())
        {
            // For each saved entry, only the first registered object with that GUID is updated,
            // because the search breaks on a match. Entries with no matching registered object are
            // ignored.
            foreach (GameObjectSaveData data in legacyData)
            {
                // Ignore null
                if (data == null) continue;

                // Search
                foreach (BaseGameObejct registeredObj in SafeInstance.registeredObjects)
                {
                    // Item found
                    if (registeredObj != null && data.guid.Equals(registeredObj.guid))
                    {
                        // Position is registered
                        if (registeredObj.registerPosition)
                        {
                            // Set new data
                            registeredObj.transform.position = data.position.vec3;
                            // Rotation is applied only together with position, and both depend on
                            // the object's registerPosition flag.
                            registeredObj.transform.rotation = data.rotation.quaternion;
                        }

                        // Set values
                        registeredObj.gameObject.SetActiveSafely(data.active);
                        registeredObj.gameObject.layer = data.layerMask;

                        // End search
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates the manager if needed. With no registered objects, the snapshot holds an empty
    /// object list.
    /// </summary>
    internal static Data GetSaveData() => new Data(SafeInstance);
    internal static void ApplySaveData(Data data)
    {
        if (data is not null) data.Apply(SafeInstance);
    }


    // Classes
    [Serializable]
    public class Data
    {
        // Data
        List<GameObjectSaveData> gameObjectsData;
        List<string> destroyedObjectGUIDs;


        // ----- Constructors -----
        public Data(BaseGameObjectsManager instance)
        {
            // Ignore unsafe
            if (instance != null)
            {
                // Construct lists
                gameObjectsData = new List<GameObjectSaveData>();
                // Assigns the manager's own list rather than a new one, so GUIDs reported
                // destroyed after the snapshot is taken still appear in it.
                destroyedObjectGUIDs = instance.registeredDestroyedObjectGUIDS;

                // Record objects
                foreach (BaseGameObejct registeredObj in instance.registeredObjects)
                {
                    // Objects that Unity has already destroyed compare equal to null and are left
                    // out of the snapshot.
                    if (registeredObj != null)
                    {
                        GameObjectSaveData addData = new GameObjectSaveData(registeredObj.gameObject, registeredObj.registerPosition);
                        gameObjectsData.Add(addData);
                    }
                }
            }
        }

        // ----- Callables -----
        public void Apply(BaseGameObjectsManager instance)
        {
            // Ignore unsafe
            if (instance != null && !instance.registeredObjects.IsNullOrEmpty())
            {
                // Runs only when the manager has registered objects, since loading works only by
                // matching them; with none, the saved data goes unused.
                LoadLegacyData(gameObjectsData, destroyedObjectGUIDs);
            }
        }
    }
}

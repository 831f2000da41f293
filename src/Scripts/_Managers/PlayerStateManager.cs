using UnityEngine;

// ----- Player State Manager ----- (PlayerStateManager.cs)
// Manages the Player's state across the entire game.
public class PlayerStateManager : MonoBehaviour
{
    // ----- Runtime -----
    // Data
    private static PlayerStateManager instance;
    private static PlayerStateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("player-state-manager").AddComponent<PlayerStateManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Starts as a default SceneData, so a respawn before any save still has a scene to switch to.
    /// </summary>
    private SceneData lastSavedSceneData = new SceneData();


    // ----- Modules -----
    // Modules
    public static void SaveData(SceneData sceneData, bool saveInventory = false) => Instance.SaveDataInternal(sceneData, saveInventory);
    private void SaveDataInternal(SceneData sceneData, bool saveInventory)
    {
        // Save scene data
        lastSavedSceneData = sceneData;
    }

    public static void RespawnPlayer() => Instance.RespawnPlayerInternal();
    /// <summary>
    /// Order: remove tagged leftovers, reset player values, then reload the saved scene. Destroy is
    /// deferred until the frame ends.
    /// </summary>
    private void RespawnPlayerInternal()
    {
        // Destroy leftover gameobjects
        GameObject[] respawnObjects = GameObject.FindGameObjectsWithTag("DestroyOnRespawn");

        // FindGameObjectsWithTag returns only active objects, so inactive tagged objects survive a
        // respawn.
        foreach (GameObject respawn in respawnObjects)
        {
            // Ignore unsafe
            if (respawn == null) continue;

            // Cleanup
            Destroy(respawn);
        }

        // Reset backend player values
        Player.Respawn();

        // Use already available infrastructure
        SwitchWork.SwitchScene(lastSavedSceneData, true, true);
    }
}

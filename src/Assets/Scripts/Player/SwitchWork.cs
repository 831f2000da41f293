/*
 * Applies a switch in one place. Each static SwitchScene overload turns its inputs (a tag, a
 * SceneData, or separate values) into a target object and calls one of two DoTheWork methods.
 * These move the target, player and camera, change music and ambience, and then signal that the
 * scene changed. A zero coordinate and the shared null vector both mean "leave as is", so a caller
 * can change one axis only. Awake keeps the first instance as the singleton and destroys the
 * GameObject of any later copy.
 */
using UnityEngine;

public class SwitchWork : MonoBehaviour
{
    public delegate void OnSceneSwitched();

    #region Instance
    public static SwitchWork instance;
    #endregion

    /// <summary>
    /// Static hook raised at the end of every DoTheWork call, after the EventManager and
    /// CreatureManager signals.
    /// </summary>
    public static OnSceneSwitched onSceneSwitched;

    private void Awake()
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

    /// <summary>
    /// audioTracks[0] is the music and [1] to [4] the four ambient layers, so the array needs at
    /// least five entries. A missing or unmatched tag passes a null target, which leaves the camera
    /// target unchanged.
    /// </summary>
    public static void SwitchScene(SceneData newSceneData, bool changeMusic = true, bool changeAmbient = true)
    {
        GameObject nullerTagChecker = null;
        if (newSceneData.targetTag != null && newSceneData.targetTag != "")
        {
            if (GameObject.FindGameObjectWithTag(newSceneData.targetTag) != null)
            {
                GameObject NULLERCHECKER = GameObject.FindGameObjectWithTag(newSceneData.targetTag);
                nullerTagChecker = NULLERCHECKER;
            }
        }

        DoTheWork(nullerTagChecker, newSceneData.playerPosition, newSceneData.playerSize,
            newSceneData.cameraPosition, newSceneData.cameraSize, changeMusic,
            newSceneData.audioTracks[0], changeAmbient,
            newSceneData.audioTracks[1], newSceneData.audioTracks[2],
            newSceneData.audioTracks[3], newSceneData.audioTracks[4],
            true);
    }
    /// <summary>
    /// Same array layout as the SceneData overload: index 0 is music, 1 to 4 are ambient.
    /// </summary>
    public static void SwitchScene(string targetTag, Vector2 playerPosition, float playerSize, Vector2 cameraPosition, float cameraSize, AudioClip[] audioTracks, bool changeMusic = true, bool changeAmbient = true)
    {
        GameObject nullerTagChecker = null;
        if (targetTag != null && targetTag != "")
        {
            if (GameObject.FindGameObjectWithTag(targetTag) != null)
            {
                GameObject NULLERCHECKER = GameObject.FindGameObjectWithTag(targetTag);
                nullerTagChecker = NULLERCHECKER;
            }
        }

        DoTheWork(nullerTagChecker, playerPosition, playerSize, cameraPosition, cameraSize, changeMusic, audioTracks[0], changeAmbient, audioTracks[1], audioTracks[2], audioTracks[3], audioTracks[4], true);
    }
    public static void SwitchScene(string targetTag, Vector2 playerPosition, float playerSize, Vector2 cameraPosition, float cameraSize, AudioClip musicTrack, AudioClip ambTrack1, AudioClip ambTrack2, AudioClip ambTrack3, AudioClip ambTrack4, bool changeMusic = true, bool changeAmbient = true)
    {
        GameObject nullerTagChecker = null;
        if (targetTag != null && targetTag != "")
        {
            if (GameObject.FindGameObjectWithTag(targetTag) != null)
            {
                GameObject NULLERCHECKER = GameObject.FindGameObjectWithTag(targetTag);
                nullerTagChecker = NULLERCHECKER;
            }
        }

        DoTheWork(nullerTagChecker, playerPosition, playerSize, cameraPosition, cameraSize, changeMusic, musicTrack, changeAmbient, ambTrack1, ambTrack2, ambTrack3, ambTrack4, true);
    }
    /// <summary>
    /// Skips the tag lookup. SwitchScene components pass camFollowChek false, because they turn
    /// camera follow off and on themselves.
    /// </summary>
    public static void SwitchScene(GameObject target, Vector2 playerPosition, float playerSize, Vector2 cameraPosition, float cameraSize, AudioClip musicTrack, AudioClip ambTrack1, AudioClip ambTrack2, AudioClip ambTrack3, AudioClip ambTrack4, bool changeMusic = true, bool changeAmbient = true, bool camFollowChek = true)
    {
        DoTheWork(target, playerPosition, playerSize, cameraPosition, cameraSize, changeMusic, musicTrack, changeAmbient, ambTrack1, ambTrack2, ambTrack3, ambTrack4, camFollowChek);
    }
    /// <summary>
    /// Moves one object only, with no camera, size or audio changes, but still raises the
    /// scene-changed signals.
    /// </summary>
    public static void SwitchScene(GameObject objectToMove, Vector2 newPosition)
    {
        DoTheWork(objectToMove, newPosition);
    }

    private static void DoTheWork(GameObject objectToMove, Vector2 newPosition)
    {
        // Each axis is set separately, and zero means keep the current value. Example: (0, 12)
        // keeps x and moves y to 12. A real target at x = 0 cannot be reached this way.
        if (newPosition.x != 0)
        {
            objectToMove.transform.position = new Vector2(newPosition.x, objectToMove.transform.position.y);
        }
        if (newPosition.y != 0)
        {
            objectToMove.transform.position = new Vector2(objectToMove.transform.position.x, newPosition.y);
        }

        EventManager.SignalSceneChanged();
        CreatureManager.SignalSceneChanged();
        onSceneSwitched?.Invoke();
    }
    /// <summary>
    /// Applies every part of a switch in a fixed order: the camera target, player position and
    /// size, camera position and size, audio, and then the signals. Camera follow is held off
    /// meanwhile when checkCamFollow is true.
    /// </summary>
    private static void DoTheWork(GameObject newTarget, Vector2 playerPosition, float playerSize, Vector2 cameraPosition, float cameraSize, bool changeMusic, AudioClip musicTrack, bool changeAmbient, AudioClip ambTrack1, AudioClip ambTrack2, AudioClip ambTrack3, AudioClip ambTrack4, bool checkCamFollow = true)
    {
        if (checkCamFollow == true)
        {
            CameraFollowPlayer.instance.FollowAllowed(false);
        }

        if (newTarget != null)
        {
            CameraFollowPlayer.instance.Target = newTarget;
        }

        // The null vector skips the move entirely; otherwise zero components keep the current
        // axis, as in the two-argument version.
        if (playerPosition != GameInfo.nullVector)
        {
            if (playerPosition.x != 0)
            {
                GameInfo.player.transform.position = new Vector2(playerPosition.x, GameInfo.player.transform.position.y);
            }
            if (playerPosition.y != 0)
            {
                GameInfo.player.transform.position = new Vector2(GameInfo.player.transform.position.x, playerPosition.y);
            }
        }

        // The size constant set by SwitchScene for a disabled size change skips scaling. The sign
        // of x is kept so the player's facing survives. Example: scale.x = -1 with size 2.5 gives
        // (-2.5, 2.5, 1).
        if (playerSize != -1.010101e+09f)
        {
            if (GameInfo.player.transform.localScale.x < 0)
            {
                GameInfo.player.transform.localScale = new Vector3(-playerSize, playerSize, 1);
            }
            else
            {
                GameInfo.player.transform.localScale = new Vector3(playerSize, playerSize, 1);
            }
        }

        if (cameraPosition != GameInfo.nullVector)
        {
            if (cameraPosition.x != 0)
            {
                // The camera's z is always forced to -10 when either axis is changed.
                Camera.main.transform.position = new Vector3(cameraPosition.x, Camera.main.transform.position.y, -10);
            }
            if (cameraPosition.y != 0)
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, cameraPosition.y, -10);
            }
        }

        // Assigned on every call with no skip value, so callers must always pass the intended
        // size.
        Camera.main.orthographicSize = cameraSize;

        if (changeMusic == true)
        {
            AudioHandler.instance.ChangeAudio(musicTrack);
        }
        if (changeAmbient == true)
        {
            // All four ambient clips go in one call; null slots from padded lists are passed
            // through as they are.
            AudioHandler.instance.ChangeAudio(ambTrack1, ambTrack2, ambTrack3, ambTrack4);
        }

        EventManager.SignalSceneChanged();
        CreatureManager.SignalSceneChanged();
        onSceneSwitched?.Invoke();

        if (checkCamFollow == true)
        {
            CameraFollowPlayer.instance.FollowAllowed(true);
        }
    }
}

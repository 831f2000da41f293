/*
 * Keeps global game state as statics: the player object and its components, scene start flags, a
 * per-scene timer and an order counter. Awake and every sceneLoaded event refill the player
 * references through GetInfo. The same two events schedule Started after 0.5 seconds and
 * StartedLate after 2 seconds, and each scene load first resets the flags and sceneUpTime. Most
 * player properties read through those references, so they need a scene in which an object tagged
 * Player was found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameInfo : MonoBehaviour
{
    public List<GameObject> items = new List<GameObject>();

    private static GameInfo instance;
    public static GameInfo getInstance
    {
        get
        {
            return instance;
        }
    }

    public static GameObject player, playerHitCheck;
    public static Animator playerAnimator;
    public static Rigidbody2D playerRigidbody;
    public static Collider2D[] playerColliders;
    public static SpriteRenderer playerSprite;
    public static Player playerScript;

    private static DesaturateEffect internalSaturationEffect;
    public static DesaturateEffect saturationEffect
    {
        get
        {
            // The cached component is looked up again whenever it compares equal to null, which in
            // Unity includes after its camera was destroyed, so a new scene's main camera is
            // picked up.
            if (!internalSaturationEffect) internalSaturationEffect = Camera.main.GetComponent<DesaturateEffect>();
            return internalSaturationEffect;
        }
    }

    /// <summary>
    /// started turns true 0.5 seconds and startedLate 2 seconds after Awake or the latest scene
    /// load, and both go back to false on each load.
    /// </summary>
    public static bool started = false, startedLate = false, bossFightInProgress = false, dreaming = false;

    public static int loadedScene 
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex;
        }
    }
    
    public static int loadedSceneIndex
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex;
        }
    }  

    public static int currentScene
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex;
        }
    }
    public static int currentSceneIndex
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex;
        }
    }

    public static string buildNumber
    {
        get
        {
            return Application.version;
        }
    }

    public static float sceneUpTime = 0f;
    
    /// <summary>
    /// Builds a new snapshot on each read and needs CameraFollowPlayer.instance,
    /// AudioHandler.instance and the player to exist; it relies on SceneData supplying an
    /// audioTracks array with at least five slots for indices 0 to 4, and stores only the y of the
    /// player's scale.
    /// </summary>
    public static SceneData currentSceneData
    {
        get
        {
            SceneData tempSceneData = new SceneData
            {
                targetTag = CameraFollowPlayer.instance.Target.tag,
                playerPosition = playerPos,
                playerSize = playerScale.y,
                cameraPosition = Camera.main.transform.position,
                cameraSize = Camera.main.orthographicSize
            };

            tempSceneData.audioTracks[0] = AudioHandler.instance.musicTrack.clip;
            tempSceneData.audioTracks[1] = AudioHandler.instance.ambTrack1.clip;
            tempSceneData.audioTracks[2] = AudioHandler.instance.ambTrack2.clip;
            tempSceneData.audioTracks[3] = AudioHandler.instance.ambTrack3.clip;
            tempSceneData.audioTracks[4] = AudioHandler.instance.ambTrack4.clip;

            return tempSceneData;
        }
    }

    private void Awake() 
    {
        instance = this; 
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoad;
        GetInfo();

        Invoke("Started", 0.5f);
        Invoke("StartedLate", 2f);
    }

    private void Started()
    {
        started = true;
    }

    private void StartedLate()
    {
        startedLate = true;
    }

    private void Update()
    {
        sceneUpTime += CMath.updateTime;
    }

    private void OnSceneLoad(Scene scene, LoadSceneMode mode)
    {
        GetInfo();

        started = false;
        startedLate = false;

        sceneUpTime = 0;

	    // Cancelling first matters: if a scene loads 0.3 seconds after the previous schedule, the
	    // old Started call would still fire 0.2 seconds into the new scene and set started early.
	    CancelInvoke("Started");
	    CancelInvoke("StartedLate");

        Invoke("Started", 0.5f);
        Invoke("StartedLate", 2f);
    }

    private void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoad;
    }


    /// <summary>
    /// The player is searched for only while the reference compares equal to null, which includes a
    /// player destroyed by a scene change; component references are refreshed on every call while a
    /// player exists.
    /// </summary>
    private void GetInfo()
    {
        if (player  == null && GameObject.FindGameObjectWithTag("Player")   != null) player          = GameObject.FindGameObjectWithTag("Player");
        if (playerHitCheck  == null && GameObject.FindGameObjectWithTag("HitHootGround")   != null) playerHitCheck          = GameObject.FindGameObjectWithTag("HitHootGround");

        if (player != null)
        {
            playerAnimator      = player.GetComponent<Animator>();
            playerSprite        = player.GetComponentInChildren<SpriteRenderer>();
            playerRigidbody     = player.GetComponentInChildren<Rigidbody2D>();
            playerColliders     = player.GetComponentsInChildren<Collider2D>(true);
            playerScript        = player.GetComponent<Player>();
        }
    }

    private static int objectOrder = 0;
    /// <summary>
    /// Increments before returning, so the first call yields 1 and the next 2; the count is static
    /// and survives scene loads.
    /// </summary>
    public static int CurrentOrder()
    {
        objectOrder += 1;
        return objectOrder;
    }

    public static int CurrentPlayerHealth
    {
        get
        {
            return (int)playerScript.health;
        }
    }

    public static int playerHealth
    {
        get
        {
            return (int)playerScript.health;
        }
    }
    
    /// <summary>
    /// Compares the raw float, so a health of 0.4 counts as alive although playerHealth truncates
    /// it to 0.
    /// </summary>
    public static bool playerAlive
    {
        get
        {
            return playerScript.health > 0;
        }
    }
    
    public static bool PlayerHealthy
    {
        get
        {
            return playerScript.health >= 100;
        }
    }
    
    public static bool PlayerHungry
    {
        get
        {
            return playerScript.hunger < 2500f;
        }
    }
    
    public static bool PlayerTired
    {
        get
        {
            return playerScript.energy < 200f;
        }
    }

    /// <summary>
    /// Reading drops z; writing converts the Vector2 back with z set to 0, so a player at z 5 moves
    /// to z 0.
    /// </summary>
    public static Vector2 playerPos
    {
        get
        {
            return player.transform.position;
        }
        set
        {
            player.transform.position = value;
        }
    }

    public static Vector3 playerScale
    {
        get
        {
            return player.transform.localScale;
        }
        set
        {
            player.transform.localScale = value;
        }
    }

    public static Transform playerParent
    {
        get
        {
            if (player.transform.parent != null) return player.transform.parent;

            return player.transform;
        }
        set
        {
            player.transform.parent = value;
        }
    }

    /// <summary>
    /// Keeps only names the Null() extension does not flag, so the array is compacted: with layers
    /// 0 to 5 and 8 named, element 6 holds layer 8's name.
    /// </summary>
    public static string[] layerNames
    {
        get
        {
            List<string> n = new List<string>();

            for (int i = 0; i < 32; i++)
            {
                if (!LayerMask.LayerToName(i).Null()) n.Add(LayerMask.LayerToName(i));
            }

            return n.ToArray();
        }
    }

    public static Vector2 nullVector = new Vector2(nullFloat, nullFloat);
    public const float doggieDownY = 1.93979f;
    public const float nullFloat = -1010101010;
    public const int nullInt = -1010101010;

    public const bool demo = false;
}

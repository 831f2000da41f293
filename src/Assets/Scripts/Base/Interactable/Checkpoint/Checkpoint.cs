/*
 * Polls every 0.1 seconds to see whether the player is inside this checkpoint's area. While the
 * player is inside, it writes its SceneData to the player state, marks its region as entered on
 * the world map and may hide waypoint objects. Awake starts the polling and registers with
 * Regions, Check decides inside or outside, and DataWork can refresh checkpointData from the live
 * scene before saving it. The saved flag limits the save bar and disk save to once per stay and is
 * reset on every poll spent outside.
 */
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyInventory;

public class Checkpoint : MonoBehaviour
{
    [SerializeField] private Region region = Region.None;
    [Space(10)]
    public SceneData checkpointData;
    public SceneData checkpointDataFastTravel;
    public bool showSavebar = true;
    public bool saveGameToDisk = true;
    public bool checkpointOnWorldMap = true;
    public bool canLeaveWaypoint = true;
    public bool unlockWaypoint = true;
    public bool canLeaveWaypointCrude = true;
    public bool unlockWaypointCrude = true;
    public bool collidersAreBounds = true;
    public float boundsRadius = 25;
    public bool saveInventory;
    public List<Item> inventory = new();
    public string checkpointWaypoint;
    public GameObject waypointToUnlock;
    public bool checkpointOnCrudeMap;
    public string checkpointWaypointCrude;
    public GameObject waypointToUnlockCrude;
    public bool dynamicallyUpdate;
    public bool saveInventoryDynamic;
    public bool playerPositionDynamic;
    public bool playerPositionDynamicThis;
    public bool playerSizeDynamic;
    public bool cameraPositionDynamic;
    public bool cameraPositionDynamicThis;
    public bool cameraSizeDynamic;
    public bool audioDynamic;
    public bool differentVarsForFastTravel;

    private Collider2D[] colliders;
    private bool saved;

    public Region Region => region;
    /// <summary>
    /// Builds a new SceneData from checkpointDataFastTravel when differentVarsForFastTravel is set,
    /// otherwise from checkpointData.
    /// </summary>
    public SceneData FastTravelSceneData => differentVarsForFastTravel ? new(checkpointDataFastTravel) : new (checkpointData);
    /// <summary>
    /// Bounds.Contains tests all three axes, so the player's x and y are paired with the
    /// checkpoint's own z.
    /// </summary>
    private Vector3 PlayerPosition => new(Player.Position.x, Player.Position.y, transform.position.z);

    private void Awake()
    {
        colliders = GetComponents<Collider2D>();
        // Detaching keeps the world position, so the checkpoint no longer moves with its former
        // parent.
        transform.SetParent(null, true);
        InvokeRepeating(nameof(Check), 0.1f, 0.1f);
        Regions.Register(this);
    }
    private void OnDestroy()
    {
        Regions.Deregister(this);
    }

    /// <summary>
    /// Runs on the 0.1 second repeat set up in Awake, so a player standing in the area saves player
    /// state on every tick, not just once.
    /// </summary>
    private void Check()
    {
        if (gameObject.activeSelf == true && PlayerAtCheckpoint == true)
        {
            DataWork();
        }
        else
        {
            if (canLeaveWaypoint && checkpointOnWorldMap)
                WorldMap.OnExitRegion(region);
            if (canLeaveWaypointCrude && checkpointOnCrudeMap)
                WorldMap.OnExitRegion(region);
            // Clearing saved lets the next entry show the save bar and write to disk again.
            saved = false;
        }
    }

    public bool PlayerAtCheckpoint
    {
        get
        {
            if (collidersAreBounds)
            {
                foreach (var c in colliders)
                {
                    if (c != null)
                        if (c.bounds.Contains(PlayerPosition))
                            return true;
                }
                // With no colliders, or only destroyed ones, the player is never inside in bounds
                // mode.
                return false;
            }

            // Otherwise the check is a radius test around the checkpoint's position using
            // boundsRadius, the same sphere the gizmo draws.
            return ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, boundsRadius);
        }
    }

    private void DataWork()
    {
        if (dynamicallyUpdate == true)
        {
            // The live player position wins over the checkpoint's own position when both flags are
            // set, and the two camera flags follow the same order.
            if (playerPositionDynamic == true)
            {
                checkpointData.playerPosition = GameInfo.player.transform.position;
            }
            else if (playerPositionDynamicThis == true)
            {
                checkpointData.playerPosition = (Vector2)this.transform.position;
            }
            if (playerSizeDynamic == true)
            {
                // Mathf.Abs drops the sign of a negative x scale, so a scale of -1.5 is stored as
                // 1.5.
                checkpointData.playerSize = Mathf.Abs(GameInfo.player.transform.localScale.x);
            }
            if (cameraPositionDynamic == true)
            {
                checkpointData.cameraPosition = Camera.main.transform.position;
            }
            else if (cameraPositionDynamicThis == true)
            {
                checkpointData.cameraPosition = (Vector2)this.transform.position;
            }
            if (cameraSizeDynamic == true)
            {
                checkpointData.cameraSize = Camera.main.orthographicSize;
            }
            if (audioDynamic == true)
            {
                // Five slots, 0 to 4, are written, so audioTracks must hold at least five entries.
                checkpointData.audioTracks[0] = AudioHandler.instance.musicTrack.clip;
                checkpointData.audioTracks[1] = AudioHandler.instance.ambTrack1.clip;
                checkpointData.audioTracks[2] = AudioHandler.instance.ambTrack2.clip;
                checkpointData.audioTracks[3] = AudioHandler.instance.ambTrack3.clip;
                checkpointData.audioTracks[4] = AudioHandler.instance.ambTrack4.clip;
            }
        }

        if (checkpointOnWorldMap == true)
        {
            // A full Map takes precedence; the crude map branch runs only without it and only when
            // checkpointOnCrudeMap is also set.
            if (PlayerInventory.Contains(ItemNameID.Map))
            {
                WorldMap.OnEnterRegion(region);
                if (unlockWaypoint == true)
                {
                    if (waypointToUnlock != null)
                    {
                        if(waypointToUnlock.activeSelf == true)
                        {
                            // Unlocking a waypoint here means deactivating its object, which
                            // happens only once because an inactive object is skipped on later
                            // polls.
                            waypointToUnlock.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.Log("Cannot Unlock A Null Waypoint!");
                    }
                }
            }
            else if (PlayerInventory.Contains(ItemNameID.CrudeMap))
            {
                if (checkpointOnCrudeMap == true)
                {
                    WorldMap.OnEnterRegion(region);
                    if (unlockWaypointCrude == true)
                    {
                        if (waypointToUnlockCrude != null)
                        {
                            if (waypointToUnlockCrude.activeSelf == true)
                            {
                                waypointToUnlockCrude.SetActive(false);
                            }
                        }
                        else
                        {
                            Debug.Log("Cannot Unlock A Null Waypoint!");
                        }
                    }
                }
            }
        }

        PlayerStateManager.SaveData(checkpointData, saveInventory);

        if (saved == false)
        {
            if (showSavebar == true)
            {
                StaticDisplay.ShowAutoSaveBar(true);
            }
            if (saveGameToDisk == true)
            {
                // The disk save is deferred 0.1 seconds through Invoke.
                Invoke("SaveGameToDisk", 0.1f);
            }
            saved = true;
        }
    }
    private void SaveGameToDisk()
    {
        GameData.instance.Save();
    }

    private void OnDrawGizmosSelected()
    {
        if (!collidersAreBounds)
        {
            Gizmos.color = new Color(0.25f, 1.00f, 0.25f, 0.25f);
            Gizmos.DrawSphere(transform.position, boundsRadius);
        }
    }
}

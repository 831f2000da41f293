using System.Collections.Generic;
using UnityEngine;
using Utilities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;

/// <summary>
/// A generic behavior to be placed on any scene with the core items needed to track and manage disposable resources which are
/// duplicated due to actions such as dropping items at random points in the world from throwing it out the inventory.
/// 
/// Unloads the scene automatically when the player triggers a box collider 2D trigger in the scene.
/// </summary>
[RequireComponent(typeof(UniqueIdentifier))]
public class BaseScene : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared only by the scene it points to. The last scene to wake becomes the
    /// active one. The static helpers below act on it and do nothing while it is null.
    /// </summary>
    internal static BaseScene activeScene = null;
    /// <summary>
    /// Holds each scene at most once, and OnDestroy removes it. IsAlreadyLoaded only sees scenes
    /// that were added through RegisterLoaded.
    /// </summary>
    protected static List<BaseScene> loadedScenes = new List<BaseScene>();

    protected UniqueIdentifier uniqueIdentifier;

    [SerializeField] protected SceneField scene;
    [SerializeField] protected bool unloadSceneOnSwitchScene = true;
    [SerializeField] protected bool unloadSceneOnTriggerExit;

    [Space(10f)]
    [SerializeField] [Tooltip("Is the main sun light enabled in this scene?")]
    protected bool sunEnabled = true;
    [SerializeField] [Tooltip("Does this scene have sunlight? Dims regular lights if so. Usually disabled in caves where it is very dark.")]
    protected bool hasSunlight = true;
    [SerializeField] [Tooltip("The size of the camera in the scene.")]
    protected float cameraSize = 13f;
    [SerializeField] [Tooltip("Auto set the offset from the player that this camera will use when following the player's movement? Usually a bit above the player.")]
    protected bool autoSetCameraOffset = true;
    [SerializeField] [Tooltip("The offset from the player that this camera will use when following the player's movement.")]
    protected Vector2 cameraOffset = new Vector2(0f, 2.8f);
    [SerializeField] protected bool restrictCameraToBounds = true;
    [Space(10f)]
    [SerializeField] protected bool useNewCameraSystem;
    [SerializeField] protected SpriteRenderer cameraBounds;
    [SerializeField] [Tooltip("Does this zone require the player to be within it in order to be active?")]
    protected bool playerMustBeInZone = true;
    [SerializeField] [Tooltip("The additional distance added to the edge of the bounds in which the player is still considered to be within the bounds.")]
    protected float playerMustBeInZoneEdgeMargin = 3.5f;
    [SerializeField] [Tooltip("Should the bounds account for the UI top bar? (Allow the camera out of the actual scene bounds but the top bar is still covering the emptiness.)")]
    protected bool accountForUITopBar = true;

    [Space(10f)]
    [SerializeField] [Tooltip("Should the 'Game' data be saved to the disk when this scene is saved to disk? Usually when the player exits it.\nThis is important to use as dropped items are saved in the scene-based system now and the inventory is still saved on the 'Game' system.")]
    protected bool saveMainFileToDisk = true;

    // All inventories, regardless of ownership (anybody's inventory is added to the system if interacted with within this scene and when the scene is unloaded).
    protected List<Inventory> registeredInventories = new List<Inventory>();

    // All furnaces.
    protected List<InteractableFurnace> registeredProcessors = new List<InteractableFurnace>();

    protected List<QuickSaveEntity.SafeContainer> saveEntities = new List<QuickSaveEntity.SafeContainer>();

    // Every instantiated instance of itemPrefab in GiveItem that's been registered in this scene.
    protected List<GiveItemNew> instantiedItems = new List<GiveItemNew>();

    #region Properties
    // Reference to the auto initialized sceneIdentifier (to allow changing the unique ID without having to go into edit mode and change an inspector with a non-editable value.)
    internal UniqueIdentifier SafeUniqueIdentifier
        {
            get 
            {
                if (uniqueIdentifier == null)
                {
                    uniqueIdentifier = GetComponent<UniqueIdentifier>();
                }
                return uniqueIdentifier;
            }
        }

    /// <summary>
    /// With no active scene the sun counts as enabled, but HasSunlight falls back to false.
    /// </summary>
    public static bool IsSunEnabled => activeScene?.sunEnabled ?? true;
    public static bool HasSunlight => activeScene != null ? activeScene.hasSunlight : false;

    public bool DoesUseNewCameraSystem => useNewCameraSystem; 
    public float CameraSize => cameraSize; 

    protected bool ShowCustomCameraOffset => useNewCameraSystem && !autoSetCameraOffset;
    protected static readonly Vector2 defaultCameraOffset = new Vector2(0f, 2.8f);
    /// <summary>
    /// When autoSetCameraOffset is on, the serialized cameraOffset is ignored and the fixed (0,
    /// 2.8) is used.
    /// </summary>
    public Vector2 CameraOffset => autoSetCameraOffset ? defaultCameraOffset : cameraOffset;
    
    public bool DoesRestrictCameraToBounds => useNewCameraSystem && restrictCameraToBounds;
    /// <summary>
    /// The zone requirement only applies under the new camera system with bounds restriction on.
    /// </summary>
    protected bool IsPlayerRequiredToBeInZone => DoesRestrictCameraToBounds && playerMustBeInZone;
    protected Bounds PlayerBounds
    {
        get
        {
            Bounds bounds = CameraBounds;
            // This widens a copy of the camera bounds: x by the margin on each side, y by 1.5
            // times the margin. With margin 3.5, bounds of 20 by 10 become 27 by 20.5.
            bounds.SetMinMax(bounds.min + new Vector3(-playerMustBeInZoneEdgeMargin, -playerMustBeInZoneEdgeMargin * 1.5f), bounds.max + new Vector3(playerMustBeInZoneEdgeMargin, playerMustBeInZoneEdgeMargin * 1.5f));
            return bounds;
        }
    }

    public bool IsCameraZonePlayerActivated 
    { 
        get 
        {
            if (IsPlayerRequiredToBeInZone)
            {
                Bounds bounds = PlayerBounds;

                // Z needs to be equal to the bounds, as it was checking for z occasionally (despite bounds inherentely containing Z for rectangles.)
                return bounds.Contains(new Vector3(Player.Position.x, Player.Position.y, bounds.center.z));
            }
            else
            {
                return true;    
            }
        } 
    }
    /// <summary>
    /// With no bounds renderer this is a zero-size box at the origin, so PlayerBounds is only the
    /// margin box around the origin (7 by 10.5 with the default margin).
    /// </summary>
    public Bounds CameraBounds => cameraBounds != null ? cameraBounds.bounds : new Bounds();
    
    public bool DoesAccountForUITopBar => accountForUITopBar; 
    #endregion Properties

    #region MonoBehaviours
    /// <summary>
    /// Without game data the scene unloads itself and returns before it becomes active, so nothing
    /// gets registered to it.
    /// </summary>
    protected void Awake()
    {
        if (UnloadCheck())
        {
            return;
        }

        // This must come before InitializeSaveEntities, because RegisterQuickSaveEntity adds
        // entities to activeScene, not to this instance.
        activeScene = this;

        // Find any scene based quicksave entities and register them for saving.
        InitializeSaveEntities();
    }

    protected bool UnloadCheck()
    {
        // No game data is selected.
        if (!GameData.IsInitialized)
        {
            RawUnload();
            return true;
        }
        return false;
    }

    protected void RegisterLoaded()
    {
        if (!loadedScenes.Contains(this))
        {
            loadedScenes.Add(this);
        }
    }

    /// <summary>
    /// Awake runs first, so the children collected there are already in saveEntities when the saved
    /// data is applied. This runs again each time the component is re-enabled.
    /// </summary>
    protected void OnEnable()
    {
        Load();
    }

    protected void InitializeSaveEntities()
    {
        // Inactive children are included so that disabled objects are also saved and restored.
        QuickSaveEntity[] uninitializedEntities = GetComponentsInChildren<QuickSaveEntity>(true);

        foreach (QuickSaveEntity entity in uninitializedEntities)
        {
            RegisterQuickSaveEntity(entity);
        }
    }

    protected void OnDestroy()
    {
        RegisterUnloaded();
    }

    /// <summary>
    /// Only clears activeScene if it is this scene, so destroying an older scene leaves a newer
    /// active one in place.
    /// </summary>
    protected void RegisterUnloaded()
    {
        if (activeScene == this)
        {
            activeScene = null;
        }
        loadedScenes.Remove(this);
    }
    #endregion MonoBehaviours
    #region SaveLoading

    /// <summary>
    /// Saves before unloading, while the scene's objects still exist.
    /// </summary>
    internal void Unload()
    {
        Save();
        RawUnload();
    }

    /// <summary>
    /// Unloads without saving. Awake uses it when no game data is selected.
    /// </summary>
    protected void RawUnload()
    {
        if (scene.IsValid())
        {
            SceneManager.UnloadInGameScene(scene);
        }
    }

    /// <summary>
    /// Null and duplicate inventories are ignored.
    /// </summary>
    public void RegisterInventory(Inventory item)
    {
        if (item != null && !registeredInventories.Contains(item))
        {
            registeredInventories.Add(item);
        }
    }

    public void RegisterProcessor(InteractableFurnace item)
    {
        if (item != null && !registeredProcessors.Contains(item))
        {
            registeredProcessors.Add(item);
        }
    }

    /// <summary>
    /// Called from GiveItem when it instantiates an item prefab. Used for scene-based persistent saving of items.
    /// No registering stuff.
    /// </summary>
    internal static void OnItemInstantiated(GiveItemNew item)
    {
        // Items spawned while no scene is active are neither tracked nor reparented. Parenting
        // puts the item under the scene root so it goes away with the scene.
        if (activeScene != null)
        {
            activeScene.instantiedItems.Add(item);
            item.transform.SetParent(activeScene.transform);
        }
    }

    /// <summary>
    /// Null entries are skipped, and the first matching SceneField returns true.
    /// </summary>
    internal static bool IsAlreadyLoaded(SceneField scene)
    {
        if (!loadedScenes.IsNullOrEmpty())
        {
            foreach (var baseScene in loadedScenes)
            {
                if (baseScene != null)
                {
                    if (baseScene.scene == scene)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }


    [System.Serializable]
    internal class Data
    {
        /// <summary>
        /// Set at save time. ApplyData measures the elapsed time from it, and a default value gives
        /// 0 seconds.
        /// </summary>
        protected System.DateTime previousUnloadedTime;
        protected List<QuickSaveEntity.Data> quickSaveEntitiesData;
        protected List<QSItem> instantiatedItems;
        protected InventoriesManager.Data inventoriesData;
        protected FurnacesManager.Data processorsData;

        internal Data(BaseScene reference)
        {
            previousUnloadedTime = System.DateTime.Now;
            quickSaveEntitiesData = reference.saveEntities.GetData();
            instantiatedItems = reference.instantiedItems.GetData();

            // The reason to save all inventories at once is because it needs to be able to track inventories that last beyond transferring to another scene
            // for things like instantiated item prefabs in the future and understand interactions between multiple inventories.
            inventoriesData = new InventoriesManager.Data(reference.registeredInventories); 

            processorsData = new FurnacesManager.Data(reference.registeredProcessors);
        }

        internal void ApplyData(BaseScene reference)
        {
            // Uses local clock time. Data saved 90 seconds ago gives 90f.
            float secondsSincePreviousUnload = previousUnloadedTime != default ? (float)(System.DateTime.Now - previousUnloadedTime).TotalSeconds : 0f;
            // isFromScene is true, so only entities whose root holds a BaseScene accept this data.
            quickSaveEntitiesData?.TryApplyAllData(reference.saveEntities, secondsSincePreviousUnload, true);
            instantiatedItems?.ApplyData(reference.gameObject);
            inventoriesData?.Apply(reference.registeredInventories);
            processorsData?.Apply(reference.registeredProcessors, secondsSincePreviousUnload);
        }
    }

    /// <summary>
    /// Slashes become dashes so the scene name stays one file name. A scene "Caves/Entry" gives the
    /// account path plus "Caves-Entry.secure".
    /// </summary>
    protected string DataFilePath => SData.CurrentAccountPath() + scene.SceneName.Replace("/", "-") + ".secure";


    protected void Save()
    {
        QuickSave.Save(new Data(this), DataFilePath);

        // This does not really make it 'really' save and write it to the disk, but instead changes the static data to be saved on next attempt to save.
        if (saveMainFileToDisk)
        {
            GameData.ForceSave(true);
        }
    }

    protected void Load()
    {
        // A null load result is skipped, so nothing is applied.
        QuickSave.Load<Data>(DataFilePath)?.ApplyData(this);
    }

    internal static string GetActiveLoadedSceneData()
    {
        // Null when no scene is active. TryLoadActiveLoadedSceneData ignores null or empty names.
        return activeScene?.scene;
    }

    internal static void TryLoadActiveLoadedSceneData(string scene) 
    {
        if (!scene.IsNullOrEmpty())
        {
            SceneManager.LoadInGameScene(scene, true);
        }
    }
    #endregion SaveLoading
    protected void OnTriggerExit2D(Collider2D collider)
    {
        if (unloadSceneOnTriggerExit && PlayerColliders.IsPlayer(collider))
        {
            Unload();
        }
    }

    protected void OnDrawGizmos()
    {
        // Show player edges that back lights will be activated by.
        if (IsPlayerRequiredToBeInZone)
        {
            GizmosExtras.DrawWireCube(PlayerBounds, ColorBank.goldenYellow);
        }
    }

    protected void OnDrawGizmosSelected()
    {
        // Showcase the approximate position of the camera if restricted to this scene.
        if (DoesUseNewCameraSystem)
        {
            // Multiply by 2 because the size represents the vertical height from the center.
            float verticalSize = cameraSize * 2f;

            // Calculate the positioning based on the horizontal ratio, assuming the screen is 16:9 and adjusting the horizontal size that way.
            GizmosExtras.DrawWireCube(transform.position, new Vector2(verticalSize * ScreenInfo.CurrentHorizontalRatio, verticalSize), ColorBank.deepBlue);
        }
    }

    /// <summary>
    /// Called by the main CameraController when the player switches scenes.
    /// </summary>
    public static void OnSwitchScene()
    {
        // A scene with unloadSceneOnSwitchScene off stays loaded and active.
        if (activeScene != null && activeScene.unloadSceneOnSwitchScene)
        {
            activeScene.Unload();
        }
    }

    internal static void RegisterQuickSaveEntity(QuickSaveEntity entity)
    {
        if (activeScene != null && entity != null && !activeScene.saveEntities.Contains(entity))
        {
            activeScene.saveEntities.Add(entity);
        }
    }

    public static void UnloadActiveScene()
    {
        if (activeScene != null)
        {
            activeScene.Unload();
        }
    }
}

public static class BaseSceneExtensions
{
    public static string GetBaseSceneUniqueID(this GameObject gameObject)
    {
        if (gameObject == null)
        {
            return null;
        }

        BaseScene baseScene = gameObject.TryGetBaseScene();
        // Null when no root object in the gameObject's scene holds a BaseScene.
        return baseScene?.SafeUniqueIdentifier.Value;
    }

    public static BaseScene TryGetBaseScene(this GameObject gameObject)
    {
        // Only root objects are searched, so a BaseScene on a child is not found. The first match
        // wins.
        GameObject[] gameObjects = gameObject.scene.GetRootGameObjects();
        foreach (GameObject obj in gameObjects)
        {
            if (obj != null)
            {
                if (obj.TryGetComponent(out BaseScene result))
                {
                    return result;
                }
            }
        }

        return null;
    }
}

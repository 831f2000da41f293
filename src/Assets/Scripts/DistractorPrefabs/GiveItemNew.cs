/*
 * Lets the player collect a world item by pressing interact while in range, by mining it with
 * pickaxe hits, or by catching it with a net. Collected items go to the inventory or the dream
 * store, may spawn extra drops, and then the item is destroyed, deactivated, or hidden until it
 * respawns. Awake reads components, rolls hit points and registers with the managers. Update polls
 * interact input each frame. Tick, called from elsewhere, refreshes radius-based proximity and
 * advances the respawn timer. The shared `allowed` flag ties the paths together: every collection
 * path requires it, CollectItem clears it and Respawn sets it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using VelsaVel.EasyAudio;

[System.Serializable]
public class GiveItemNew : InteractInputListener, IDamageableEntity
{
    // If the item has fire in it (e.g crab, moth), make it true
    [SerializeField] protected bool isCombustible = false;

    [Space(6), Header("ITEM")]
    //Setup on prefab;
    public int itemId;
    /// <summary>
    /// Amount handed to the inventory, dream store or world drop on collection. ChangeGiveAmount
    /// overwrites it at runtime.
    /// </summary>
    public int itemAddAmount = 1;
    /// <summary>
    /// When true, proximity comes only from AtItemCheck during Tick, using pickUpRadius, and the
    /// trigger callbacks are ignored.
    /// </summary>
    public bool goByRadius = false;
    public float pickUpRadius;

    [Space(6), Header("DESTROY")]
    // Destroy after collected
    public bool destroy = true;
    public bool destroyThis = true;
    public GameObject otherDestroy;

    [Space(6), Header("RESPAWN")]
    //Respawning items
    public bool respawn;
    /// <summary>
    /// Random range for neededRespawnTime. Tick adds 0.1 per call, so a rolled value of 3 takes 30
    /// Tick calls to respawn.
    /// </summary>
    public Vector2 respawnTime;
    public float neededRespawnTime;
    public float currentRespawnTime;
    public bool setActiveFalse;
    /// <summary>
    /// The child list is captured once in Awake, so children added later are not toggled on collect
    /// or respawn.
    /// </summary>
    public bool disableChildren;
    public bool onRespawnChangeGravity;
    public float newGravity;
    public bool respawnPosIsStartingPos = true;
    public bool onRespawnChangePos;
    /// <summary>
    /// Overwritten with the spawn position in Awake when respawnPosIsStartingPos is set; it only
    /// takes effect if onRespawnChangePos is also set.
    /// </summary>
    public Vector2 respawnPos;
    public bool changeSpriteOnCollect;
    public Sprite newSprite;
    /// <summary>
    /// Sprite captured in Awake and restored by Respawn after a sprite swap.
    /// </summary>
    private Sprite oldSprite;

    [Space(12), Header("DROPS")]
    public bool dropItemsOnCollect = false;
    public List<ItemContainer> dropItems = new List<ItemContainer>();
    /// <summary>
    /// A random wait between successful drops happens only when both components are positive;
    /// otherwise all drops spawn in the same frame.
    /// </summary>
    public Vector2 dropItemTime;
    [Space(4)]
    public bool dropObjectsOnCollect = false;
    public List<PathContainer> dropObjects = new List<PathContainer>();
    public Vector2 dropObjectTime;

    [Space(6), Header("PREFAB")]
    public bool prefabItem;
    public bool registerPrefab;
    public bool registerThis = true;
    public GameObject otherRegister;

    [Space(6), Header("RANDOM")]
    public bool newItem;
    public float newItemAfter;
    public int newItemId;
    [Space(4)]
    public bool loadScene = false;
    [Space(4)]
    public bool unlockAchievement;
    public AchievementVariables customVariable;
    [Space(4)]
    public int timesCollected = 0;

    [Space(6), Header("DOG")]
    [SerializeField, Tooltip("Should this item become the dog's target item when it becomes active?\nUsually used for the twig.")]
    protected bool setAsDogsTarget = false;

    [Space(6), Header("TYPE")]
    public ItemType2 itemType;
    /// <summary>
    /// The numeric values are explicit because Unity serializes enums as integers; changing a
    /// number would remap items already set up with that type.
    /// </summary>
    public enum ItemType2
    {
        Regular = 0,
        RegularDream = 3,
        Minable = 1,
        Net = 2
    }

    [Space(4), Header("MINABLE")]
    public Vector2 hitPoints;
    public List<AudioClip> mineClips = new List<AudioClip>(0);
    public bool dropOnHit;
    public Vector2 dropAmount;
    [Header("LEGACY DROP PATH")]
    public List<string> dropPath = new List<string>(0);
    public List<GameObject> dropPrefabs = new List<GameObject>();
    /// <summary>
    /// Cleared after a counted pickaxe hit and set again by a delayed HitCooled, which limits how
    /// often hits register.
    /// </summary>
    public bool hitCooled = true;

    // Setup inside script
    public bool allowed = true;
    public bool atItem;

    public int currentHitPoints;

    // Other
    private Rigidbody2D rigidbody2d;
    private AudioSource audioSource;
    private SpriteRenderer spriteRenderer;
    private List<GameObject> children = new List<GameObject>();

    /// <summary>
    /// A fresh GUID is created when the field initializes; save data replaces it with the stored
    /// one.
    /// </summary>
    public string guid = ExtraFunctions.NewGUID();

    #region Properties
    protected BaseScene RootBaseScene => transform.root.GetComponent<BaseScene>();
    /// <summary>
    /// Respawning requires destroy to be off, so an item that is destroyed on collection never
    /// counts as respawning.
    /// </summary>
    public bool DoesRespawn => respawn && destroy == false;
    protected bool RenderNewSprite => changeSpriteOnCollect && DoesRespawn;
    protected bool RenderRegisterThis => prefabItem && registerPrefab;
    protected bool RenderOtherRegister => prefabItem && registerPrefab && registerThis == false;
    protected bool IsTypeMinable => itemType == ItemType2.Minable;
    protected bool RenderBelowDropOnHit => IsTypeMinable && dropOnHit == true;
    public bool IsEdible => ItemDetails.IsOfAnyConsumableType;
    public ItemDetails ItemDetails => ItemDatabase.GetItem(itemId);
    public GameObject RegistrationGameObject => registerThis ? this.gameObject : otherRegister;

    #endregion

    /// <summary>
    /// Records an editor undo step before replacing the GUID, so the change can be reverted in the
    /// editor.
    /// </summary>
    protected void GenerateNewGUID()
    {
        EditorUndo.RecordUndo(this);
        guid = ExtraFunctions.NewGUID();
    }

    #region Unity

    #region IDamageableEntity Interface
    public int ItemID => itemId;
    #endregion

    #region TestingIsAllowed
    /// <summary>
    /// Interaction needs the item to be available, the player in range and the player alive.
    /// </summary>
    private bool IsAllowed => allowed && atItem && GameInfo.playerAlive;
    #endregion

    #region SaveAndLoad
    /// <summary>
    /// A write-only setter that restores runtime state without touching visuals. InformationCheck
    /// runs 0.05 s after Awake and hides or swaps the sprite when allowed is false, so state
    /// assigned here before then is shown correctly.
    /// </summary>
    public GiveItemNewSaveData data
    {
        set
        {
            atItem = value.atItem;
            hitCooled = value.hitCooled;
            allowed = value.allowed;
            currentHitPoints = value.currentHitPoints;
            neededRespawnTime = value.neededRespawnTime;
            currentRespawnTime = value.currentRespawnTime;
            guid = value.guid;
            timesCollected = value.timesCollected;
        }
    }
    #endregion

    #region Rigidbody

    public Rigidbody2D Rigidbody => rigidbody2d;
    #endregion

    #region Changes
    /// <summary>
    /// ItemDetails is read after itemId changes, so the icon comes from the new id. Missing details
    /// leave the sprite null.
    /// </summary>
    internal void ChangeItem(int newItemID, bool changeSprite = true, bool changeCollider = true)
    {
        itemId = newItemID;
        if (changeSprite)
        {
            this.GetComponent<SpriteRenderer>().sprite = ItemDetails?.Icon;
        }
        if (changeCollider)
            this.GetComponent<PolygonCollider2D>().TryUpdateShapeToAttachedSprite();
        // if we're changing the sprite that much then we need to UpdateShape to fit the sprite again!
    }

    internal void ChangeGiveAmount(int value)
    {
        itemAddAmount = value;
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();
        //set the inital pos to the pos that it should respawn to if respawnPosIsStartingPos = true
        if (respawnPosIsStartingPos)
            respawnPos = transform.position;

        //get rigidbody;
        if (GetComponent<Rigidbody2D>() != null) rigidbody2d = GetComponent<Rigidbody2D>();

        if (GetComponent<AudioSource>() != null) audioSource = GetComponent<AudioSource>();

        if (GetComponent<SpriteRenderer>() != null) spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null) oldSprite = spriteRenderer.sprite;

        //disable all children
        if (disableChildren)
            children = ExtraFunctions.GetAllChildren(gameObject);

        //random hit points
        if (itemType == ItemType2.Minable)
            currentHitPoints = CRandom.Range((int)hitPoints.x, (int)hitPoints.y);

        if (prefabItem)
        {
            if (spriteRenderer != null) spriteRenderer.sortingOrder = GameInfo.CurrentOrder();

            if (rigidbody2d != null)
                rigidbody2d.velocity = new Vector2(CRandom.Range(-3.25f, 3.55f), CRandom.Range(-1.12f, 3.23f));
        }
        if (newItem)
        {
            //create new item after some time
            Invoke(nameof(NewItem), newItemAfter);
        }

        if (loadScene) PerformanceHandler.RegisterColliderLoader(gameObject);

        // Awake forces the item available and off cooldown, whatever the serialized values say.
        HitCooled();
        allowed = true;

        Invoke(nameof(InformationCheck), 0.05f);

        // Specific item ids register themselves with dedicated managers.
        if (itemId == 368)
            InfestedMonsterHelper.RegisterGreenShroom(this);

        if (itemId == 235)
            BigBlue.RegisterFeather(this);

        if (itemId == 182)
            UmbeeManager.Register(this);

        // The dog rechecks items only once the scene has been running for 2 seconds.
        if (Dog.instance != null && GameInfo.sceneUpTime >= 2f)
            Dog.instance.ItemCheck();

        EventManager.Register(this);
        GameData.instance.RegisterGiveItem(this);

        // Only minable and net items register as damageable, because TakeDamage acts only for
        // those types.
        if (this.itemType == ItemType2.Minable || this.itemType == ItemType2.Net)
            Register(this);
    }


    protected virtual void OnEnable()
    {
        if (setAsDogsTarget)
            Dog.instance.targetItem = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventManager.Deregister(this);
        GameData.instance.DeregisterGiveItem(this);

        Deregister(this);
    }

    //just the function that creates a new item
    private void NewItem()
    {
        // Rechecked here so that clearing newItem before the delay ends cancels the replacement.
        if (newItem)
        {
            ItemDatabase.InstantiateItemPrefab(newItemId, this.transform.position, this.transform.rotation);
            Destroy(gameObject);
        }
    }

    protected void InformationCheck()
    {
        if (prefabItem && registerPrefab)
            InstantiationManager.RegisterItemInstantiated(this, RootBaseScene);

        // Reapplies the collected look to a respawning item whose loaded state says it was already
        // taken.
        if (!allowed && DoesRespawn)
        {
            if (changeSpriteOnCollect)
            {
                spriteRenderer.sprite = newSprite;
            }
            else
            {
                spriteRenderer.enabled = false;
            }
        }
    }


    /// <summary>
    /// Each call advances the respawn timer by 0.1, so the timer's pace depends on how often the
    /// caller invokes Tick.
    /// </summary>
    public void Tick()
    {
        //crab, moth gives items only by distance;
        if (goByRadius)
            AtItemCheck();

        //respawn item
        if (DoesRespawn == true && allowed == false)
        {
            currentRespawnTime += 0.1f;

            if (currentRespawnTime >= neededRespawnTime)
                Respawn();
        }
    }

    //we need update for key inputs
    private void Update()
    {
        CollectItemCheck();
    }

    private void CollectItemCheck()
    {
        // For old scripts not ready to get fixed yet
        if (IsAllowed == true && InputManager.Player.LegacyOnInteractHold == true)
        {
            // Minable and Net items do nothing here; they are collected only through TakeDamage.
            switch (itemType)
            {
                case ItemType2.Regular:
                    // With no inventory space, an error sound plays and the item stays available.
                    if (PlayerInventory.CapacityFor(itemId) > 0)
                    {
                        CollectItem();
                    }
                    else
                    {
                        EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.Error2, volume: 1f, at: this.transform.position, tags: itemId.ToString());
                    }
                    return;
                // Dream items skip the capacity check because they go to DreamHandler, not the
                // player inventory.
                case ItemType2.RegularDream:
                    CollectItem();
                    return;
            }
        }
    }

    /// <summary>
    /// Marks the item collected before anything else, then handles prefab unregistration,
    /// achievements, the handout, drops, and finally destroy, respawn or deactivation.
    /// </summary>
    public void CollectItem(bool addToInv = true)
    {
        allowed = false;
        timesCollected++;

        //unregister
        if (prefabItem && registerPrefab)
        {
            if (registerThis)
                GameData.instance.UnregisterPrefab(gameObject);
            else
                GameData.instance.UnregisterPrefab(otherRegister);
        }

        if (unlockAchievement)
        {
            switch (customVariable)
            {
                case AchievementVariables.BlueGweed:
                    StatsAndAchievements.getInstance.caughtBlueGweed = true;
                    break;
                case AchievementVariables.Candy:
                    StatsAndAchievements.getInstance.gotCandy = true;
                    break;
                case AchievementVariables.FrogsCaught:
                    StatsAndAchievements.getInstance.frogsCaught += 1;
                    break;
                case AchievementVariables.GreenGweed:
                    StatsAndAchievements.getInstance.caughtGreenGweed = true;
                    break;
                case AchievementVariables.MagentaGweed:
                    StatsAndAchievements.getInstance.caughtMagentaGweed = true;
                    break;
                case AchievementVariables.Melon:
                    StatsAndAchievements.getInstance.gotMelon = true;
                    break;
                case AchievementVariables.YellowGweed:
                    StatsAndAchievements.getInstance.caughtYellowGweed = true;
                    break;
                case AchievementVariables.Budi:
                    StatsAndAchievements.getInstance.buddisCollected += 1;
                    break;
            }
        }

        //collect
        if (CMath.Overlap(transform.position, Player.Position, 8f))
        {
            if (addToInv)
            {
                if (this.itemType != ItemType2.Minable && this.itemType != ItemType2.RegularDream)
                {
                    PlayerInventory.Add(itemId, itemAddAmount);
                }
                else if (this.itemType == ItemType2.RegularDream)
                {
                    DreamHandler.AddItem(itemId, itemAddAmount);

                }
                else
                {
                    // A mined item is dropped into the world as a pickup instead of going straight
                    // to the inventory.
                    ExtraFunctions.DropItem(gameObject, itemId, itemAddAmount);
                }
            }
        }

        //drops
        if (dropItemsOnCollect)
            GameData.instance.StartCoroutine(DropItems());

        if (dropObjectsOnCollect)
            GameData.instance.StartCoroutine(DropObjects());

        //destroy / respawn
        if (destroy)
        {
            if (destroyThis)
            {
                Destroy(gameObject);
            }
            else if (otherDestroy != null)
            {
                Destroy(otherDestroy);
            }
        }
        else if (DoesRespawn)
        {
            //respawn
            currentRespawnTime = 0f;
            neededRespawnTime = CRandom.Range(respawnTime.x, respawnTime.y);

            // Only one hiding method applies: a sprite swap first, then deactivation, then a
            // hidden renderer.
            if (changeSpriteOnCollect)
            {
                spriteRenderer.sprite = newSprite;
            }
            else if (setActiveFalse)
            {
                gameObject.SetActive(false);
            }
            else
            {
                spriteRenderer.enabled = false;
            }

            if (disableChildren)
                ChildrenActive(false);
        }
        else gameObject.SetActive(false);
    }

    private void Respawn()
    {
        currentRespawnTime = 0f;
        allowed = true;

        // Minable items roll fresh hit points each time they respawn.
        if (itemType == ItemType2.Minable)
            currentHitPoints = CRandom.Range((int)hitPoints.x, (int)hitPoints.y);

        //change gravity
        if (onRespawnChangeGravity)
            rigidbody2d.gravityScale = newGravity;

        if (onRespawnChangePos)
            transform.position = respawnPos;

        //reset sprite, activation
        if (changeSpriteOnCollect)
        {
            spriteRenderer.sprite = oldSprite;
        }
        else if (setActiveFalse)
        {
            gameObject.SetActive(true);
        }
        else
        {
            spriteRenderer.enabled = true;
        }

        if (disableChildren)
            ChildrenActive(true);
    }


    //disable or actiavte all children
    private void ChildrenActive(bool active)
    {
        foreach (GameObject child in children)
        {
            // Children destroyed since Awake are skipped.
            if (child != null)
            {
                if (child.activeSelf != active)
                    child.SetActive(active);
            }
        }
    }
    #endregion

    //just the action of playing a random audio clip
    private void PlayAudio()
    {
        audioSource.clip = ExtraFunctions.GetRandomItem(mineClips);
        audioSource.Play();
    }

    /// <summary>
    /// Each entry rolls its chance independently. The wait follows each successful drop, including
    /// the last, so with two hits and a dropItemTime of (0.5, 1) the coroutine runs for about 1 to
    /// 2 seconds.
    /// </summary>
    IEnumerator DropItems()
    {
        Vector3 dropAt = transform.position;
        //drops - item chance
        foreach (ItemContainer item in dropItems)
        {
            if (item != null)
            {
                if (ExtraFunctions.RandomValue(item.itemChance))
                {
                    ItemDatabase.InstantiateItemPrefab(item.itemId, dropAt);

                    if (dropItemTime.x > 0 && dropItemTime.y > 0)
                    {
                        yield return new WaitForSeconds(CRandom.Range(dropItemTime));
                    }
                }
            }
        }
    }

    IEnumerator DropObjects()
    {
        Vector3 dropAt = transform.position;
        Quaternion dropRotation = transform.rotation;
        //drops - object chance
        foreach (PathContainer dropObject in dropObjects)
        {
            if (dropObject != null)
            {
                if (ExtraFunctions.RandomValue(dropObject.objectChance))
                {
                    // The prefab is loaded from Resources by path for each successful roll.
                    Extras.InstantiateObject(Resources.Load<GameObject>(dropObject.objectPath), dropAt, dropRotation, true);

                    if (dropObjectTime.x > 0 && dropObjectTime.y > 0)
                    {
                        yield return new WaitForSeconds(CRandom.Range(dropObjectTime));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called on every counted pickaxe hit. It spawns one random prefab from dropPrefabs, when that
    /// list has entries, plus a random number of legacy path objects at the sprite's center.
    /// </summary>
    private void DropPrefabs()
    {
        if (!dropPrefabs.NullOrEmpty())
        {
            PrefabManager.Instantiate(dropPrefabs.RandomItem(), spriteRenderer.bounds.center);
        }

        // The float roll is truncated, so a result of 2.7 spawns 2 objects.
        int amountToDrop = (int)CRandom.Range(dropAmount);

        for (int i = 0; i < amountToDrop; i++)
        {
            // Each spawn picks a path at random, so the same path can repeat.
            int drop = CRandom.Range(0, dropPath.Count);
            ExtraFunctions.InstaniateObject(dropPath[drop], spriteRenderer.bounds.center, transform.rotation);
        }
    }

    #region General
    private void HitCooled()
    {
        hitCooled = true;
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        // Trigger-based range applies only when the radius mode is off.
        if (goByRadius == false && PlayerColliders.IsPlayer(other) == true)
        {
            atItem = true;
        }
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if (goByRadius == false && PlayerColliders.IsPlayer(other) == true)
        {
            atItem = false;
        }
    }

    private void AtItemCheck()
    {
        if (goByRadius)
            atItem = ExtraFunctions.Overlap(transform.position, GameInfo.playerSprite.bounds.ClosestPoint(transform.position), pickUpRadius);
    }

    private void OnDisable()
    {
        // Clears range on deactivation so a reactivated item needs the player to enter the trigger
        // again.
        atItem = false;
    }
    #endregion

    #region IDamageableEntity Interface
    public GameObject GetGameObject() => gameObject;
    public EntityNameID GetEntityNameID() => EntityNameID.NULL;
    public bool IsCombustible() => isCombustible;
    public float GetCurrentHealth() => currentHitPoints;
    public float GetMaxHealth() => hitPoints.y;
    /// <summary>
    /// The damage value and type are ignored; each qualifying hit removes exactly one hit point.
    /// </summary>
    public void TakeDamage(float value, DamageType type)
    {
        switch (itemType)
        {
            case ItemType2.Minable:
                if (allowed && hitCooled && PlayerAttack.IsAttacking &&
                PlayerInventory.EquipedWeaponItem.Details.NameID == ItemNameID.Pickaxe)
                {
                    currentHitPoints -= 1;
                    PlayAudio();
                    DropPrefabs();
                    if (currentHitPoints <= 0)
                    {
                        //items
                        CollectItem();
                    }
                    hitCooled = false;

                    // The cooldown is the mine clip's length divided by 1.25, so a 1-second clip
                    // allows a hit every 0.8 seconds.
                    Invoke(nameof(HitCooled), audioSource.clip.length / 1.25f);
                }
                break;
            case ItemType2.Net:
                // Net catching needs inventory space but no hit points or cooldown, and collects
                // on the first qualifying hit.
                if (allowed && PlayerAttack.IsAttacking &&
                    PlayerInventory.EquipedWeaponItem.Details.NameID == ItemNameID.Net &&
                    PlayerInventory.CapacityFor(itemId) > 0)
                {
                    CollectItem();
                }
                break;
        }
    }
    public void Register(IDamageableEntity entity) => DamagableEntitiesManager.Register(entity);
    public void Deregister(IDamageableEntity entity) => DamagableEntitiesManager.Deregister(entity);

    #endregion
}

using VelsaVel.EasyEntities;
using VelsaVel.Utilities;
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyInventory;
using VelsaVel.EasyAudio;
using MEC;

/** This is the base creature class that all creature classes should inherit from.
 * This contains virtually all of the shared functionality between creatures throughout the game.
 * This is not the only option as anybody can implement the IDamageableEntity interface however it is very much recommended as it includes a bunch of pre-made functionality.
 **/

public class BaseCreature : MonoBehaviour, IDamageableEntity, IEntity
{

    #region Variables

    /// <summary>
    /// A counter that is incremented upon this creature initializing.
    /// </summary>
    protected static int creatureCounter;

    /// <summary>
    /// The identifier of this creature. Used to instantly find what kind of creature this is in the entities manager.
    /// </summary>
    [SerializeField]
    [Space(4f)]
    protected EntityNameID entityNameID = EntityNameID.NULL;
    public EntityNameID NameID => entityNameID;

    /// <summary>
    /// This creature's Globally Unique ID.
    /// </summary>
    [Tooltip("This creature's Globally Unique ID.")]
    [SerializeField]
    [Space(6f)]
    private string guid = ExtraFunctions.NewGUID();

    /// <summary>
    /// Whether or not this creature's data should be stored within the CreatureManager save system upon saving and loaded back upon restarting the game.
    /// </summary>
    [Space(4f)]
    [SerializeField]
    protected bool useCreatureManagerSaveSystem = true;
    internal bool UseCreatureManagerSaveSystem => useCreatureManagerSaveSystem;

    /// <summary>
    /// Returns the player game object.
    /// </summary>
    protected GameObject player => Player.getInstance ? Player.getInstance.gameObject : null;

    /// <summary>
    /// Returns the player script.
    /// </summary>
    protected Player playerScript => Player.getInstance;

    /// <summary>
    /// The current health of the player.
    /// </summary>
    protected float playerHealth => Player.getInstance ? Player.getInstance.health : 0f;

    /// <summary>
    /// The position of the player.
    /// </summary>
    protected Vector2 playerPosition => player ? player.transform.position : new Vector2(0f, 0f);

    /// <summary>
    /// Whether or not this creature is currently allowed to do anything.
    /// </summary>
    [Tooltip("Whether or not this creature is currently allowed to do anything.")]
    [Space(8f)]
    [SerializeField]
    protected bool allowed = true;

    /// <summary>
    /// This creature's unique identifier completely unique to all creatures in the game. This ensures a fully reliable save system while still allowing for extreme scalibity.
    /// </summary>
    public string UniqueIdentifier { get => guid; set => guid = value; }

    /// <summary>
    /// Whether or not this creature is currently allowed to do anything and is currently alive.
    /// </summary>
    protected bool IsAllowedAndAlive => allowed && health > 0;

    /// <summary>
    /// Whether or not this creature is able to keep scenes loaded.
    /// </summary>
    [Tooltip("Whether or not this creature is able to keep scenes loaded.")]
    [Space(3f)]
    [SerializeField]
    protected bool ableToLoadScene = true;

    /// <summary>
    /// Whether or not this creature is unloaded when far away from the player.
    /// </summary>
    [Tooltip("Whether or not this creature is unloaded when far away from the player.")]
    [Space(3f)]
    [SerializeField]
    protected bool ableToUnload = true;

    /// <summary>
    /// Whether or not this creature should be loaded and alive at this very moment. <br/>
    /// Using a tag system for objects being unloaded/loaded based on the player's distance.
    /// </summary>
    public bool loadThis => IsPlayerWithinRadius(200f);

    /// <summary>
    /// Whether or not this creature's parent should be changed to the 'Creature's GameObject' upon initialization.
    /// </summary>
    [Tooltip("Whether or not this creature's parent should be changed to the 'Creature's GameObject' upon initialization.")]
    [Space(3f)]
    [SerializeField]
    protected bool moveToCreaturesGameObject = true;

    /// <summary>
    /// The path that this creature this should be parented to under the 'Creature's GameObject'.
    /// </summary>
    [Tooltip("The path that this creature this should be parented to under the 'Creature's GameObject'.")]
    [SerializeField]
    protected string creaturesGameObjectPath = "random";

    /// <summary>
    /// The direction this creature is currently facing.
    /// </summary>
    [Tooltip("The direction this creature is currently facing.")]
    [Space(3f)]
    [SerializeField]
    protected Direction2D currentDirection;

    /// <summary>
    /// Should this creature's sprite renderer update to a unique sorting order on start? (Prevents sprite ghosting).
    /// </summary>
    [Tooltip("Should this creature's sprite renderer update to a unique sorting order on start? (Prevents sprite ghosting).")]
    [Space(4f)]
    [SerializeField]
    protected bool ensureUniqueSortingOrder;

    /// <summary>
    /// If true the scale will randomize on initialization.
    /// </summary>
    [Space(8f)]
    [SerializeField]
    [Tooltip("Should the scale randomize on initialization? Allows for easier creature variation with minimal effort.")]
    protected bool randomizeScale;

    /// <summary>
    /// The multiplier range that can be applied to the scale (from x to y).
    /// </summary>
    [SerializeField]
    [Tooltip("The multiplier range that can be applied to the scale (from x to y).")]
    protected Vector2 randomizeScaleMultiplierRange = new(0.7f, 1.3f);

    /// <summary>
    /// Should the max health also be multiplied by the scale multiplier. Used as an easy way to make randomized smaller creatures have less health and bigger ones have more.
    /// </summary>
    [SerializeField]
    [Tooltip("Should the max health also be multiplied by this value? Used as an easy way to make randomized smaller creatures have less health and bigger ones have more.")]
    protected bool randomizeScaleMultiplierApplyToHealth = true;

    /// <summary>
    /// Should the attack damage also be multiplied by the scale multiplier. Used as an easy way to make randomized smaller creatures give less damage and bigger ones give damage.
    /// </summary>
    [SerializeField]
    [Tooltip("Should the attack damage also be multiplied by this value? Used as an easy way to make randomized smaller creatures give less damage and bigger ones give damage.")]
    protected bool randomizeScaleMultiplierApplyToAttackDamage = true;

    #region Death Stuff

    /// <summary>
    /// Whether or not this creature is able to die.
    /// </summary>
    [Tooltip("Whether or not this creature is able to die.")]
    [Space(18f)]
    [SerializeField]
    protected bool ableToDie = true;

    /// <summary>
    /// The current amount of health this creature has.
    /// </summary>
    [Tooltip("The current amount of health this creature has.")]
    [SerializeField]
    protected float health = 60;

    /// <summary>
    /// The current amount of health this creature has.
    /// </summary>
    internal float Health { get => health; set => health = value; }

    /// <summary>
    /// Whether or not this creature is currently dead.
    /// </summary>
    public bool IsDead => health <= 0f;

    /// <summary>
    /// The current health of this creature as a percentage of its maximum health.
    /// </summary>
    protected int healthPercentage => (int)(health / maxHealth * 100f);

    /// <summary>
    /// The colour of the renderer once this creature is dead (fully transparent).
    /// </summary>
    protected Color deadRendererColour => new Color(renderer.color.r, renderer.color.g, renderer.color.b, 0f);

    /// <summary>
    /// Whether or not this creature is able to both die and respawn.
    /// </summary>
    protected bool AbleToDieAndRespawn => ableToDie && ableToRespawn;

    /// <summary>
    /// The maximum amount of health this creature is able to have. If unassigned this will auto assign to the creature's health upon initialization.
    /// </summary>
    [Tooltip("The maximum amount of health this creature is able to have. If unassigned this will auto assign to the creature's health upon initialization.")]
    [SerializeField]
    protected float maxHealth;

    /// <summary>
    /// Whether or not the cooldown upon taking damage is completed.
    /// </summary>
    protected bool isDamageCooldownComplete = true;

    /// <summary>
    /// The amount of time that must pass after this creature takes damage before it can take damage again.
    /// </summary>
    [Tooltip("The amount of time that must pass after this creature takes damage before it can take damage again.")]
    [Space(6f)]
    [SerializeField]
    protected float takeDamageCooldown;

    /// <summary>
    /// Whether or not this creature gets knocked back when damaged.
    /// </summary>
    [Tooltip("Whether or not this creature gets knocked back when damaged.")]
    [Space(6f)]
    [SerializeField]
    protected bool knockback = true;

    /// <summary>
    /// The amount of time in seconds that the creature is stunned for when knocked back.
    /// </summary>
    [Tooltip("The amount of time in seconds that the creature is stunned for when knocked back.")]
    [SerializeField]
    protected float knockbackTime = 0.2f;

    /// <summary>
    /// The amount of force applied to the creature on knockback.
    /// </summary>
    [Tooltip("The amount of force that is applied when this creature is knocked back. Positive on the X axis will be away from the player.")]
    [SerializeField]
    protected Vector2 knockbackForce = new(2f, 1f);

    /// <summary>
    /// Whether or not this creature is able to catch on fire and burn.
    /// </summary>
    [Tooltip("Whether or not this creature is able to catch on fire and burn.")]
    [Space(6f)]
    [SerializeField]
    protected bool ableToBurn = true;

    /// <summary>
    /// The amount of experience points that are rewarded to the player upon killing this creature.
    /// </summary>
    [Tooltip("The amount of experience points that are rewarded to the player upon killing this creature.")]
    [Space(10f)]
    [SerializeField]
    protected int experiencePoints = 4;

    /// <summary>
    /// The items that can be dropped upon this creature's death.
    /// <br/> Using a more efficient and newer system.
    /// </summary>
    [Space(6f)]
    [Tooltip("The items that can be dropped upon this creature's death.")]
    [SerializeField]
    protected List<NewItemContainer> droppableItemsNew = new List<NewItemContainer>();

    /// <summary>
    /// The items that can be dropped upon this creature's death.
    /// </summary>
    [Tooltip("The items that can be dropped upon this creature's death.")]
    [SerializeField]
    protected List<ItemContainer> droppableItems = new List<ItemContainer>();

    /// <summary>
    /// The objects that can be dropped upon this creature's death.
    /// </summary>
    [Tooltip("The objects that can be dropped upon this creature's death.")]
    [SerializeField]
    protected List<PathContainer> droppableObjects = new List<PathContainer>();

    /// <summary>
    /// Whether or not this creature fades out upon dying
    /// </summary>
    [Tooltip("Whether or not this creature fades out upon dying")]
    [Space(6f)]
    [SerializeField]
    protected bool fadeOutOnDeath = true;

    /// <summary>
    /// Whether or not the colliders on this creature are disabled upon its death.
    /// </summary>
    [Tooltip("Whether or not the colliders on this creature are disabled upon its death.")]
    [SerializeField]
    protected bool disableCollidersOnDeath = true;

    /// <summary>
    /// Whether or not this creature is able to respawn after death.
    /// </summary>
    [Tooltip("Whether or not this creature is able to respawn after death.")]
    [Space(10f)]
    [SerializeField]
    protected bool ableToRespawn = true;

    /// <summary>
    /// The random amount of time in seconds that this creature takes to respawn upon dying.
    /// </summary>
    [Tooltip("The random amount of time in seconds that this creature takes to respawn upon dying.")]
    [SerializeField]
    // 400, 600
    protected Vector2 randomRespawnTime = new(400, 600);

    /// <summary>
    /// The current amount of time that has passed before this creature respawns. This must reach a certain total time (set randomly) before the creature is alive again on the map.
    /// </summary>
    protected float currentRequiredRespawnTime;
    internal float CurrentRequiredRespawnTime { get => currentRequiredRespawnTime; set => currentRequiredRespawnTime = value; }

    /// <summary>
    /// The current amount of time that has passed after this creature is dead.
    /// </summary>
    protected float currentRespawnProgressTime;
    internal float CurrentRespawnProgressTime { get => currentRespawnProgressTime; set => currentRespawnProgressTime = value; }

    /// <summary>
    /// Whether or not this creature will be destroyed after dying. Note: This will be ignored if this creature is able to respawn.
    /// </summary>
    [Tooltip("Whether or not this creature will be destroyed after dying. Note: This will be ignored if this creature is able to respawn.")]
    [SerializeField]
    protected bool destroyOnDeath = true;

    /// <summary>
    /// The position this creature will respawn at.
    /// </summary>
    protected Vector2 respawnPosition;

    /// <summary>
    /// The colour this renderer is upon respawn.
    /// </summary>
    protected Color respawnRendererColour;

    #endregion

    #region Attacking

    /// <summary>
    /// The amount of time that has passed since this creature last attacked the player.
    /// </summary>
    protected float attackCooldownTimer;

    /// <summary>
    /// Whether or not this creature is able to attack.
    /// </summary>
    [Tooltip("Whether or not this creature is able to attack.")]
    [Space(18f)]
    [SerializeField]
    protected bool ableToAttack = true;

    /// <summary>
    /// The amount of damage this creature inflicts when attacking.
    /// </summary>
    [Tooltip("The amount of damage this creature inflicts when attacking.")]
    [SerializeField]
    protected int attackDamage = 10;

    /// <summary>
    /// The amount of time that this creature must wait between attacks.
    /// </summary>
    [Tooltip("The amount of time that this creature must wait between attacks.")]
    [SerializeField]
    protected float attackCooldown = 0.5f;

    /// <summary>
    /// The custom attack range of this creature. If unassigned the regular hitbox will be used.
    /// </summary>
    [Tooltip("The custom attack range of this creature. If unassigned the regular hitbox will be used.")]
    [SerializeField]
    protected float customAttackRange;

    // Base Attack Variables:
    /// <summary>
    /// Whether or not this creature is currently in the player's attack range.
    /// </summary>
    [Space(6f)]
    protected bool inPlayersAttackRange;

    /// <summary>
    /// Whether or not this creature is at the player.
    /// </summary>
    protected bool atPlayer;

    /// <summary>
    /// Whether or not this creature is currently in attack range.
    /// </summary>
    protected bool playerInAttackRange;

    /// <summary>
    /// Whether or not this creature is currently attacking.
    /// </summary>
    protected bool attacking;

    #endregion

    #region Animation

    /// <summary>
    /// The move animation name of this creature. If unassigned no animation will play.
    /// </summary>
    [Tooltip("The attack animation name of this creature. If unassigned no animation will play.")]
    [Space(18f)]
    [SerializeField]
    protected string animationNameMove = "walk";

    /// <summary>
    /// The attack animation name of this creature. If unassigned no animation will play.
    /// </summary>
    [SerializeField]
    protected string animationNameAttack = "attack";

    /// <summary>
    /// The take damage animation name of this creature. If unassigned no animation will play.
    /// </summary>
    [Space(6f)]
    [SerializeField]
    protected string animationNameTakeDamage = "takeDamage";

    /// <summary>
    /// The dead animation name of this creature. If unassigned no animation will play.
    /// </summary>
    [SerializeField]
    protected string animationNameDead = "dead";

    /// <summary>
    /// Synonymous with 'animator'.
    /// </summary>
    [Space(18f)]
    protected Animator animator;

    #endregion

    #region Audio

    /// <summary>
    /// The audio clip that plays when this creature is moving.
    /// </summary>
    [Tooltip("The audio clip that plays when this creature is moving.")]
    [Space(18f)]
    [SerializeField]
    public AudioClipData moveAudioClip;

    /// <summary>
    /// Whether or not the idle clips are valid (they are in the list).
    /// </summary>
    protected bool AreIdleAudioClipsValid => !idleAudioClips.IsNullOrEmpty();

    /// <summary>
    /// The audio clips that are possible to play every few seconds while this creature is idling.
    /// </summary>
    [Tooltip("The audio clips that are possible to play every few seconds while this creature is idling.")]
    [Space(6f)]
    [SerializeField]
    protected List<AudioClipData> idleAudioClips = new List<AudioClipData>();

    /// <summary>
    /// Should the idle audio clips auto play? Always set to true unless they are already played on an old system.
    /// </summary>
    [SerializeField]
    [Tooltip("Should the idle audio clips auto play? Always set to true unless they are already played on an old system.")]
    protected bool autoPlayIdleAudioClips;

    /// <summary>
    /// Whether or not the idle clips should auto play.
    /// </summary>
    protected bool ShouldIdleAudioClipsAutoPlay => AreIdleAudioClipsValid && autoPlayIdleAudioClips;

    /// <summary>
    /// How often should the idle audio randomly play?
    /// </summary>
    [SerializeField]
    [Tooltip("How often should the idle audio randomly play?")]
    protected Vector2 idleAudioClipsPlayFrequency = new(3f, 6f);

    /// <summary>
    /// The audio clips that are possible to play upon this creature attacking.
    /// </summary>
    [Tooltip("The audio clips that are possible to play upon this creature attacking.")]
    [SerializeField]
    protected List<AudioClipData> attackAudioClips = new List<AudioClipData>();

    /// <summary>
    /// The audio clips that are possible to play upon this creature taking damage.
    /// </summary>
    [Tooltip("The audio clips that are possible to play upon this creature taking damage.")]
    [SerializeField]
    protected List<AudioClipData> takeDamageAudioClips = new List<AudioClipData>();

    /// <summary>
    /// The audio clips that are possible to play upon this creature's death.
    /// </summary>
    [Tooltip("The audio clips that are possible to play upon this creature's death.")]
    [SerializeField]
    protected List<AudioClipData> dieAudioClips = new List<AudioClipData>();

    #endregion

    #region Movement

    /// <summary>
    /// Returns the position of this object in the world.
    /// </summary>
    protected Vector2 position { get => transform.position; set => transform.position = value; }

    /// <summary>
    /// Returns the local position of this object.
    /// </summary>
    protected Vector2 localPosition { get => transform.localPosition; set => transform.localPosition = value; }

    /// <summary>
    /// Whether or not this creature is near the player.
    /// <br/> Either <see cref="atPlayer"/> is <see langword="true"/> or the player is within a radius of 10 units.
    /// </summary>
    protected bool IsNearPlayer => atPlayer || CMath.Overlap(position, playerPosition, 10f);

    /// <summary>
    /// Synonymous with 'rb2d'.
    /// </summary>
    protected Rigidbody2D rigidbody;

    /// <summary>
    /// The velocity of this creature measured in meters per second.<br/>
    /// ⚠️ Note: This is a custom velocity and is not the same as <see cref="Rigidbody2D.velocity"/>.
    /// </summary>
    protected Vector2 realVelocity;

    /// <summary>
    /// The velocity of this creature absolutized.<br/>
    /// ⚠️ Note: This is a custom velocity and is not the same as <see cref="Rigidbody2D.velocity"/>.
    /// </summary>
    protected Vector2 realVelocityAbsolute => new Vector2(Mathf.Abs(realVelocity.x), Mathf.Abs(realVelocity.y));

    /// <summary>
    /// All of the colliders on this object If this object has any.
    /// </summary>
    protected Collider2D[] colliders;

    /// <summary>
    /// Synonymous with <see cref="transform.localScale"/>.
    /// </summary>
    protected Vector3 localScale { get => transform.localScale; set => transform.localScale = value; }

    #endregion

    /// <summary>
    /// Synonymous with <see cref="SpriteRenderer"/>.
    /// </summary>
    protected new SpriteRenderer renderer;

    /// <summary>
    /// The previous position. Used for <see cref="realVelocity"/>.
    /// </summary>
    protected Vector2 previousPosition;

    #region Saving & Loading

    /// <summary>
    /// Save this creatures data. Note: This is used by the <see cref="CreatureManager"/>'s internal and old <see cref="Saver"/> script.
    /// </summary>
    public BaseCreatureData Save()
    {
        // The save holds current position, health and the two respawn counters. maxHealth and
        // respawnPosition are not stored.
        return new BaseCreatureData(guid, position, health, currentRequiredRespawnTime, currentRespawnProgressTime);
    }

    /// <summary>
    /// Load this creature's data. Note: This is used by the <see cref="CreatureManager"/>'s internal and old <see cref="Saver"/> script.
    /// </summary>
    public void Load(BaseCreatureData data)
    {
        // This keeps a living value for Respawn, which sets health to maxHealth. If the saved
        // state is dead and the creature still has its own positive health, that health becomes
        // the max before the dead value overwrites it.
        if (data.health <= 0f && health > 0f)
        {
            maxHealth = health;
        }

        // The saved position is written straight to the transform, not to respawnPosition.
        // respawnPosition stays at the spot recorded during initialization.
        health = data.health;
        position = data.position.Vector;
        currentRequiredRespawnTime = data.currentRequiredRespawnTime;
        currentRespawnProgressTime = data.currentRespawnProgressTime;
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// A singleton coroutine handle for fading the sprite renderer in or out.
    /// </summary>
    protected CoroutineHandle fadeRendererHandle;

    #endregion

    #endregion

    #region Initalization

    /// <summary>
    /// A default update that gets called after all objects are initialized (Awake).
    /// </summary>
    protected virtual void LateStart()
    {
        LoadedStateCheck();
    }

    /// <summary>
    /// Checks if this creature is dead upon load. Allows fade out coroutine to occur in the case the creature is dead upon load.
    /// </summary>
    protected virtual void LoadedStateCheck()
    {
        if (IsDead)
        {
            SetAnimatorBool(animationNameTakeDamage, false);
            SetAnimatorBool(animationNameDead, true);
            // A creature loaded dead jumps straight to transparent with no fade, and then counts
            // one respawn step at once.
            renderer.color = deadRendererColour;
            if (ableToRespawn == false && destroyOnDeath)
            {
                // Destroy takes effect at the end of the frame, so the calls below still run on
                // this object.
                DestroyAfterDeath();
            }
            RigidbodyAndCollidersActive(false);
            RespawnCheck();
        }
    }

    public virtual GameObject GetGameObject()
    {
        return gameObject;
    }

    public EntityNameID GetEntityNameID()
    {
        return entityNameID;
    }

    public bool IsCombustible()
    {
        return ableToBurn;
    }

    public virtual float GetCurrentHealth()
    {
        return health;
    }

    public virtual float GetMaxHealth()
    {
        return maxHealth;
    }

    public virtual void TakeDamage(float value, DamageType type)
    {
        // The cast truncates toward zero, so 2.9 damage deals 2. A hit below 1 deals 0 but still
        // starts the damage cooldown and the knockback.
        TakeDamage((int)value, type);
    }

    /// <summary>
    /// A run of the mill awake event that initializes various scripts and variables.
    /// <br/> Executes certain scripts whenever this creature spawns.
    /// </summary>
    protected virtual void Awake()
    {
        // Randomization runs before InitializeVariables so that an unset maxHealth copies the
        // already scaled health. Example: health 60 with multiplier 1.2 gives health 72 and
        // maxHealth 72, and Respawn later restores 72.
        InitializeRandomization();
        InitializeVariables();
        InitializeCreatureParent();
        if (ensureUniqueSortingOrder)
        {
            renderer.sortingOrder = creatureCounter;
        }

        if (ableToLoadScene)
        {
            ExtraFunctions.RegisterColliderFully(gameObject);
        }

        CreatureManager.Register(this);
        DamagableEntitiesManager.Register(this);


        // These methods are scheduled by name through Invoke, so renaming any of them silently
        // stops the call. Tick repeats every second starting one second after Awake, and the
        // respawn counters count these ticks.
        Invoke("LateStart", 0.2f);
        InvokeRepeating("Tick", 1, 1);
        // The idle audio cycle is always scheduled once here. PlayRandomAudioClipCheckCycle only
        // schedules itself again while idle clips are set and auto play is on.
        Invoke("PlayRandomAudioClipCheckCycle", RandomExtras.Range(idleAudioClipsPlayFrequency));

        creatureCounter++;
    }

    protected virtual void InitializeRandomization()
    {
        if (randomizeScale)
        {
            // The same multiplier scales x and y, so proportions and any flip sign are kept, while
            // z is left alone.
            float multiplier = CRandom.RangeS(randomizeScaleMultiplierRange);

            localScale = new Vector3(localScale.x * multiplier, localScale.y * multiplier, localScale.z);
            if (randomizeScaleMultiplierApplyToHealth)
            {
                health *= multiplier;
            }
            if (randomizeScaleMultiplierApplyToAttackDamage)
            {
                // Damage rounds up, so any positive damage and multiplier give at least 1.
                // Example: 10 × 0.71 is 7.1, which becomes 8.
                attackDamage = Mathf.CeilToInt(attackDamage * multiplier);
            }
        }
    }

    protected virtual void InitializeVariables()
    {
        animator = GetComponent<Animator>();
        rigidbody = GetComponent<Rigidbody2D>();
        colliders = GetComponents<Collider2D>();
        renderer = GetComponent<SpriteRenderer>();
        respawnPosition = position;
        respawnRendererColour = renderer.color;

        if (maxHealth <= 0f)
        {
            // If health is also zero or below, the max falls back to 50. Example: health 0 and
            // maxHealth 0 give maxHealth 50.
            maxHealth = health > 0f ? health : 50f;
        }
    }

    protected virtual void InitializeCreatureParent()
    {
        if (moveToCreaturesGameObject)
        {
            // An existing tagged container is reused; otherwise a new one is created and tagged.
            // The tag must exist in the project's tag list, or Unity throws when assigning it.
            GameObject creaturesGameObject = GameObject.FindGameObjectWithTag("creatures_game_object") ?? new GameObject("creatures");
            creaturesGameObject.tag = "creatures_game_object";

            GameObject finalParent = creaturesGameObject;



            // If the specified path is not empty.
            if (creaturesGameObjectPath != "")
            {
                // Only direct children are compared, and the whole path string is matched against
                // their names. A value with separators is treated as one literal name.
                GameObject[] children = creaturesGameObject.GetChildren().ToArray();

                foreach (var child in children)
                {
                    if (child != null && child.name == creaturesGameObjectPath)
                    {
                        finalParent = child;
                        break;
                    }
                }

                // No spot was found.
                if (finalParent == creaturesGameObject)
                {
                    // Create a new sub-container for this object to be parented to.
                    finalParent = new GameObject(creaturesGameObjectPath);
                    finalParent.transform.SetParent(creaturesGameObject.transform);
                    finalParent.transform.localPosition = Vector3.zero;
                }
            }

            // Passing true keeps the creature's world position when it is reparented.
            transform.SetParent(finalParent.transform, true);
        }
    }
    // End: Initialization

    #endregion

    #region Default Frame Updates

    protected virtual void OnDisable()
    {
        // Upon unloading ensure no tick leftovers carryover.
        atPlayer = false;
    }


    /// <summary>
    /// The fade coroutine runs on MEC's timing rather than on this component. It is killed here so
    /// it cannot touch the renderer after the object is gone.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Timing.KillCoroutines(fadeRendererHandle);
        DamagableEntitiesManager.Deregister(this);
    }

    protected virtual void AttackUpdate()
    {
        // With a custom range, reach is measured by distance every frame. Otherwise
        // playerInAttackRange is only set by the trigger enter and exit handlers.
        if (customAttackRange > 0f)
        {
            playerInAttackRange = CMath.Overlap(position, playerPosition, customAttackRange);
        }

        // The timer must reach the full cooldown and no attack may be in progress. The timer keeps
        // rising during an attack, but ResetAttack sets it back to zero.
        if (playerInAttackRange && ableToAttack && IsDead == false && attackCooldownTimer >= attackCooldown && attacking == false)
        {
            Attack();
        }

        // If there's no one to attack then automatically cancel out the attack all together.
        if (playerHealth <= 0f || IsDead)
        {
            atPlayer = false;
            playerInAttackRange = false;
            attackCooldownTimer = 0f;
        }

        // Increase the cooldown timer (if this creature is alive).
        if (ableToAttack && IsDead == false)
        {
            attackCooldownTimer += CMath.updateTime;
        }
    }

    protected virtual void Attack()
    {
        attacking = true;

        // With an attack animation name set, only the animator bool is raised here. GiveDamage and
        // ResetAttack are not scheduled on this path, so attacking stays true until ResetAttack is
        // called.
        if (animationNameAttack != "")
        {
            SetAnimatorBool(animationNameAttack, true);
        }
        else
        {
            // Without an animation, timing is derived from the cooldown. Example: a cooldown of
            // 0.5 plays audio at 0.156 s and deals damage at 0.167 s. The reset at +0.25 s then
            // lands about 0.417 s after the attack starts.
            Invoke("GiveDamage", attackCooldown / 3f);
            Invoke("PlayAttackAudio", attackCooldown / 3.2f);
        }
    }

    protected virtual void PlayAttackAudio()
    {
        this.PlayAudio(ClipType.Attack);
    }

    protected virtual void GiveDamage()
    {
        // Range and both health values are checked again at the moment of the hit. A player who
        // leaves range during the wind-up takes no damage.
        if (attackDamage > 0 && playerInAttackRange && IsDead == false && playerHealth > 0f)
        {
            playerScript.TakeDamage(attackDamage);
        }

        // If no attack animation is being used then automatically invoke a reset.
        if (animationNameAttack == "")
        {
            // The reset is scheduled whether or not damage was dealt, so the attack always ends.
            Invoke("ResetAttack", attackCooldown / 2f);
        }
    }

    protected virtual void ResetAttack()
    {
        // Reset to original stats.
        attackCooldownTimer = 0f;
        attacking = false;
        if (animationNameAttack != "")
        {
            SetAnimatorBool(animationNameAttack, false);
        }
    }
    
    public virtual void SetVanillaPosition(Vector2 newPosition)
    {
        respawnPosition = newPosition;
    }

    /// <summary>
    /// A default damage sequence that is custom crafted for this specific creature. Allowing for full integration of all features.
    /// </summary>
    /// <param name="amount">The amount of damage the creature will take.</param>
    public virtual void TakeDamage(int amount, DamageType type)
    {
        // Damage
        if (ableToDie && IsDead == false && isDamageCooldownComplete)
        {
            health -= amount;
            isDamageCooldownComplete = false;
            // Even with a cooldown of 0, the reset goes through Invoke. Further hits arriving
            // before it fires are dropped.
            Invoke("ResetDamagedCooldown", takeDamageCooldown);

            // Handles if this creature is alive after being struck. Death occurrence.
            if (health > 0)
            {
                SetAnimatorBool(animationNameTakeDamage, true);
                this.PlayAudio(ClipType.Damaged);
            }
            else
            {
                Die(type);
            }

            if (knockback)
            {
                // Knockback also applies on the killing blow, after Die has already run.
                StartKnockback();
            }

            Invoke("ResetDamagedState", knockbackTime);
        }
    }

    /// <summary>
    /// An internal function to reset the damage cooldown.
    /// </summary>
    protected void ResetDamagedCooldown()
    {
        isDamageCooldownComplete = true;
    }

    /// <summary>
    /// A default method for knocking this creature's rigidbody back.
    /// <br/> Will automatically finish the knockback after <see cref="knockbackTime"/>.
    /// </summary>
    protected virtual void StartKnockback()
    {
        // Knockback blocks all behaviour gated on allowed. FinishKnockback only lifts the block
        // while alive, so a dead creature stays blocked until Respawn sets allowed again.
        allowed = false;
        AddKnockbackForce(currentDirection);
        Invoke("FinishKnockback", knockbackTime);
    }

    /// <summary>
    /// Finish this creature's knockback.
    /// </summary>
    protected virtual void FinishKnockback()
    {
        if (IsDead == false)
        {
            allowed = true;
        }
    }

    /// <summary>
    /// Resets the damaged animation state back to false a certain amount of time after recieving damage.
    /// </summary>
    protected virtual void ResetDamagedState()
    {
        SetAnimatorBool(animationNameTakeDamage, false);
    }

    /// <summary>
    /// Apply default knockback force to this object.
    /// </summary>
    /// <param name="direction">The direction this object is facing. Truthfully all that matters is in case this creatures uses <see cref="knockbackForce.x"/>. 
    /// <para/> If <see cref="Direction2D.Left"/> it will make this object fly towards the left.</param>
    protected virtual void AddKnockbackForce(Direction2D direction)
    {
        // The x force points away from the facing side. Facing Left pushes toward +x, and facing
        // Right negates it. Example: a force of (2, 1) while facing Right adds (-2, 1). The y
        // force is always applied as given.
        rigidbody?.AddForce(new Vector2(direction == Direction2D.Left ? knockbackForce.x : -knockbackForce.x, knockbackForce.y));
    }

    /// <summary>
    /// A default death function that gets called when this creature dies. Allows for easy creation of functionality like inventory drops for saving and respawning.
    /// </summary>
    protected virtual void Die(DamageType damageType = DamageType.Default)
    {
        // Kill credit, experience and the kill record are only given when the player is touching
        // this creature or within 10 units of it. A creature killed from farther away drops items
        // but rewards nothing.
        if (IsNearPlayer)
        {
            GameInfo.playerScript.KillCreature();
            ExperienceManager.IncreaseExperience(experiencePoints);
            // When no weapon is equipped, 0 is cast to ItemNameID and recorded as the weapon.
            EntitiesManager.RegisterEntityKilled(this, (ItemNameID)(PlayerInventory.EquipedWeaponItem != null ? (int)PlayerInventory.EquipedWeaponItem.Details.NameID : 0), damageType);
        }

        this.PlayAudio(ClipType.Death);

        SetAnimatorBool(animationNameDead, true);
        // The fade-out waits 10 seconds when the minimum respawn time is over 12, otherwise 1
        // second. With the default range of 400 to 600 that is 10 seconds.
        FadeRenderer(false, randomRespawnTime.x > 12 ? 10f : 1f);

        DropDeathItems();

        // If able to respawn then prep immediately for death.
        if (ableToRespawn)
        {
            currentRespawnProgressTime = 0;
            // The respawn counters are measured in Tick calls, one per second. They are reset here
            // and saved and restored through Save and Load.
            currentRequiredRespawnTime = CRandom.Range(randomRespawnTime.x, randomRespawnTime.y);
        }

        if (disableCollidersOnDeath)
        {
            // Colliders and the rigidbody are switched off 2 seconds after death rather than at
            // once. That leaves the killing blow's knockback force in effect until then.
            Invoke("DisableRigidbodyAndColliders", 2f);
        }
    }

    protected virtual void DropDeathItems()
    {
        // New Items
        if (droppableItemsNew != null)
        {
            foreach (var item in droppableItemsNew)
            {
                if (item != null && CRandom.Boolean(item.oddsOfDropping.x, item.oddsOfDropping.y))
                {
                    for (int i = 0; i < CRandom.Range(item.randomDropAmountRange.x, item.randomDropAmountRange.y); i++)
                    {
                        // While a flammable weapon is active, a combustible creature drops the
                        // linked bakeable items instead of the plain item.
                        if (IsCombustible() && PlayerAttack.IsFlamableWeaponActive)
                        {
                            InstantiateItemWithLinkCheck(item.itemNameID, ItemType.Bakeable);
                        }
                        else
                        {
                            InstantiateItem(item.itemNameID);
                        }
                    }
                }
            }
        }
        // Items
        if (droppableItems != null)
        {
            foreach (var item in droppableItems)
            {
                if (item != null)
                {
                    DropItem(item.itemChance, item.itemId);
                }
            }
        }
        // Objects
        if (droppableObjects != null)
        {
            foreach (var item in droppableObjects)
            {
                if (item != null)
                {
                    DropObject(item.objectChance, item.objectPath);
                }
            }
        }
    }

    /// <summary>
    /// Fade this creature's renderer in or out over a short period of time.
    /// </summary>
    /// <param name="fadeIn">Whether or not to fade in, otherwise fade out. Pun intended.</param>
    /// <param name="delay">The amount of time in seconds that should pass before this fade occurs. This is a singleton coroutine so a new invoke of this method will override the previous.</param>
    protected virtual void FadeRenderer(bool fadeIn, float delay = 0f)
    {
        // Overwrite kills any fade still running or waiting on its delay. Example: a Respawn
        // fade-in started during the 10 second death delay cancels the pending fade-out.
        fadeRendererHandle = Timing.RunCoroutineSingleton(FadeRendererWork(fadeIn, delay), fadeRendererHandle, Segment.Update, SingletonBehavior.Overwrite);
    }

    /// <summary>
    /// Fades the sprite renderer of this script smoothly in or out.
    /// </summary>
    /// <param name="fadeIn">Whether or not to fade in, otherwise fade out. Pun intended.</param>
    /// <param name="delay">The amount of time in seconds that should pass before this fade occurs.</param>
    protected IEnumerator<float> FadeRendererWork(bool fadeIn, float delay)
    {
        yield return Timing.WaitForSeconds(delay);

        float progress = 0f;
        // The start colour is captured after the delay, so the fade begins from whatever colour
        // the renderer holds at that moment.
        Color startColor = renderer.color;
        Color endColor = fadeIn ? respawnRendererColour : deadRendererColour;

        // Progress advances by frame time, so the fade takes about one second whatever the frame
        // rate. SmoothStep eases both ends.
        while (progress < 1f)
        {
            renderer.color = Color.Lerp(startColor, endColor, Mathf.SmoothStep(0f, 1f, progress));
            progress += Time.deltaTime;
            yield return Timing.WaitForOneFrame;
        }

        // The loop's last lerp stops short of 1, so the exact end colour is set afterwards.
        yield return Timing.WaitForOneFrame;

        renderer.color = endColor;

        // The object is only destroyed after a completed fade-out, and only if it is still dead
        // and cannot respawn.
        if (fadeIn == false && ableToRespawn == false && IsDead && destroyOnDeath)
        {
            DestroyAfterDeath();
        }
    }

    /// <summary>
    /// Destroy the game object of this creature after death.
    /// </summary>
    protected virtual void DestroyAfterDeath()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Internal method for respawning.
    /// </summary>
    protected virtual void RespawnCheck()
    {
        if (ableToRespawn && IsDead)
        {
            // The counter rises by exactly one per call. Tick calls this once per second, and
            // LoadedStateCheck adds one extra step on load. Example: a required time of 450
            // respawns the creature about 450 seconds after death.
            currentRespawnProgressTime++;
            if (currentRespawnProgressTime >= currentRequiredRespawnTime)
            {
                Respawn();
            }
        }
    }

    /// <summary>
    /// A default function for respawning this creature.
    /// </summary>
    protected virtual void Respawn()
    {
        allowed = true;
        // Health returns to maxHealth, so any scale randomization or Load adjustment carries over
        // into the respawn.
        health = maxHealth;
        isDamageCooldownComplete = true;

        transform.position = respawnPosition;

        // Physics is only switched back on here when death switched it off.
        if (disableCollidersOnDeath)
        {
            RigidbodyAndCollidersActive(true);
        }

        this.PlayAudio(ClipType.Regular);

        SetAnimatorBool(animationNameDead, false);
        FadeRenderer(true, 0f);
    }

    protected void InstantiateItemWithLinkCheck(ItemNameID itemNameID, ItemType linkType)
    {
        int count = 0;
        // Every valid linked item supporting the type is dropped in its linked amount. The base
        // item drops only when none match.
        foreach (var item in ItemDatabase.GetItem((int)itemNameID).Linked)
        {
            if (item.IsValid() && item.IsAnyDependantTypeSupported(linkType))
            {
                InstantiateItems(item.ID, item.Value);
                count++;
            }
        }

        if (count < 1)
        {
            InstantiateItem(itemNameID);
        }
    }

    protected void InstantiateItem(ItemNameID itemNameID)
    {
        InstantiateItems((int)itemNameID, 1);
    }

    protected void InstantiateItems(int itemID, int amount)
    {
        for (var i = 0; i < amount; i++)
        {
            // Each item is dropped separately with its own small random offset and random z
            // rotation.
            ItemDatabase.InstantiateItemPrefab(itemID, position + RandomExtras.Vector2(0.3f, 0.3f), Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 360f)));
        }
    }

    #endregion

    #region Frame Updates

    /// <summary>
    /// The default update section. Tracks this creature's real velocity and updates its attacking.
    /// </summary>
    protected virtual void Update()
    {
        // The velocity comes from how far the transform moved, not from the rigidbody, so a
        // teleport shows up as a one-frame spike. Respawn and Load both set the position directly.
        // previousPosition also starts at (0, 0), so the first frame reports the full distance
        // from the origin. Example: a 20 unit jump at 60 fps reads as about 1200 units per second
        // for that frame.
        realVelocity = ((Vector2)transform.position - previousPosition) / Time.deltaTime;
        previousPosition = transform.position;
        AttackUpdate();
    }

    /// <summary>
    /// Activates or deactivates this creature depending on whether or not it should currently be loaded.
    /// </summary>
    public void RefreshLoadState()
    {
        if (ableToUnload)
        {
            // loadThis is true within 200 units of the player. Creatures with ableToUnload off are
            // never deactivated here.
            Extensions.SetActiveSafe(gameObject, loadThis);
        }
    }

    /// <summary>
    /// Creature tick event. Occurs once a second.
    /// </summary>
    protected virtual void Tick()
    {
        RespawnCheck();
    }

    /// <summary>
    /// Checks if the player is nearby within a specified radius.
    /// </summary>
    protected bool IsPlayerWithinRadius(float radius)
    {
        return CMath.Overlap(position, playerPosition, radius);
    }

    #region Drop systems

    /// <summary>
    /// Drop the item a single time with the specified <paramref name="itemId"/>.
    /// </summary>
    /// <param name="chance">The chance for the item to drop. Example: if <paramref name="chance"/> is 1 and <paramref name="chances"/> is 2 then it has a 1 in 2 chance of dropping.</param>
    /// <param name="chances">The total amount of chances to drop the item.</param>
    /// <param name="itemId">The item's ID.</param>
    protected void DropItem(int chance, int chances, int itemId)
    {
        if (CRandom.Boolean(chance, chances))
        {
            ItemDatabase.InstantiateItemPrefab(itemId, position, transform.rotation);
        }
    }

    /// <summary>
    /// Drop the item a single time with the specified <paramref name="itemId"/>.
    /// </summary>
    /// <param name="chance">The chance for the item to drop. Example: if the x value of <paramref name="chance"/> is 1 and the y value is 2 then it has a 1 in 2 chance of dropping.</param>
    /// <param name="itemId">The item's ID.</param>
    protected void DropItem(Vector2 chance, int itemId)
    {
        // The chance values are truncated to integers. Example: (1.9, 3) becomes a 1 in 3 chance.
        DropItem((int)chance.x, (int)chance.y, itemId);
    }

    /// <summary>
    /// Drop the item a single time with the specified <paramref name="itemId"/>.
    /// <br/> ⚠️ Note: This has a 1/1 (or 100%) chance of dropping.
    /// </summary>
    /// <param name="itemId">The item's ID.</param>
    protected void DropItem(int itemId)
    {
        DropItem(1, 1, itemId);
    }

    /// <inheritdoc cref="DropObject(int, int, string)"/>
    protected void DropObject(int chance, int chances, string path)
    {
        if (CRandom.Boolean(chance, chances))
        {
            Extras.InstantiateObject(path, transform.position, transform.rotation);
        }
    }

    /// <inheritdoc cref="DropObject(Vector2, string)"/>
    protected void DropObject(Vector2 chance, string path)
    {
        DropObject((int)chance.x, (int)chance.y, path);
    }

    /// <inheritdoc cref="DropObject(int, string)"/>
    protected void DropObject(string path)
    {
        DropObject(1, 1, path);
    }

    #endregion

    #region setters and getters

    #region Animator setters

    /// <summary>
    /// Allows for easy setting of an integer in the animator component.
    /// <br/> Specify the animator name in the inspector.
    /// </summary>
    public virtual void SetAnimatorInteger(string name, int value)
    {
        if (name != "" && animator != null)
        {
            animator.SetInteger(name, value);
        }
    }

    /// <summary>
    /// Allows for easy setting of a boolean in the animator component.
    /// <br/> Specify the animator name in the inspector.
    /// </summary>
    public virtual void SetAnimatorBool(string name, bool value)
    {
        // Calls made while the animator is inactive are dropped, not queued.
        if (name != "" && animator != null && animator.isActiveAndEnabled)
        {
            animator.SetBool(name, value);
        }
    }

    /// <summary>
    /// Allows for the easy getting of a boolean in the animator component.
    /// </summary>
    public bool GetAnimatorBool(string name)
    {
        return name != "" && animator != null && animator.isActiveAndEnabled && animator.GetBool(name);
    }

    /// <summary>
    /// An internal method for setting the value of an integer in the animation component.
    /// </summary>
    public virtual void SetIntAnim(string name, int value)
    {
        if (name != "" && animator != null && animator.isActiveAndEnabled)
        {
            animator.SetInteger(name, value);
        }
    }

    /// <summary>
    /// Allows for easy setting of a trigger in the animator component.
    /// <br/> Specify the animator name in the inspector.
    /// </summary>
    public virtual void SetAnimatorTrigger(string name)
    {
        if (name != "" && animator != null && animator.isActiveAndEnabled)
        {
            animator.SetTrigger(name);
        }
    }
    #endregion

    #region Movement
    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (PlayerColliders.IsPlayer(coll))
        {
            atPlayer = true;

            // Only trigger contact decides reach when no custom range is set. atPlayer is tracked
            // either way and feeds IsNearPlayer.
            if (customAttackRange <= 0f)
            {
                playerInAttackRange = true;
            }
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D coll)
    {
        if (PlayerColliders.IsPlayer(coll))
        {
            atPlayer = false;

            if (customAttackRange <= 0f)
            {
                playerInAttackRange = false;
            }
        }
    }

    /// <summary>
    /// Allows you to define the horizontal movement speed in relation to this creature.
    /// </summary>
    /// <param name="speed">The speed of this object. This is variable by the animation move scale.</param>
    /// <param name="direction">The direction this object is traveling in.</param>
    /// <param name="moving">Whether or not to move horizontally.</param>
    /// <param name="customMoveName">A custom animation to play (else using the default system).</param>
    protected virtual void SetHorizontalMove(float speed, int direction, bool moving = true, string customMoveName = null, AudioClipData customMoveAudio = default)
    {
        if (moving)
        {
            // Horizontal movement keeps the current vertical velocity so gravity and jumps are
            // preserved. direction acts as a multiplier: 1 moves right, -1 moves left, 0 stops.
            SetRigidbodyVelocity(new(speed * direction, rigidbody.velocity.y));
        }

        // The move sound uses a per-creature identifier so the IsPlaying check stops the loop
        // being stacked on every call.
        var guidCurrently = guid + "-move";

        if (moving)
        {
            if (EasyAudioCore.IsPlaying(guidCurrently) == false)
            {
                var clip = customMoveAudio ?? moveAudioClip;

                EasyAudioCore.PlayClip(clip.clip, clip.volume, VelsaVel.EasyAudio.AudioType.Creature, identifier: guidCurrently, enableSpatialSound: true, objectParent: transform, minDistance: 120f, maxDistance: 5f, sustainSpatial: 25f);
            }
        }
        else
        {
            EasyAudioCore.Stop(guidCurrently, 0.2f);
        }

        // A null name falls back to the default move animation. An empty name sets nothing,
        // because SetAnimatorBool skips empty names.
        SetAnimatorBool(customMoveName ?? animationNameMove, moving);
    }

    /// <summary>
    /// Allows you to define the movement speed in relation to this creature.
    /// </summary>
    /// <param name="speed">The speed of this object. This is variable by the animation move scale.</param>
    /// <param name="direction">The direction this object is traveling in.</param>
    /// <param name="moving">Whether or not to move horizontally.</param>
    /// <param name="customMoveName">A custom animation to play (else using the default system).</param>
    protected virtual void SetMove(float speed, Vector2 direction, bool moving = true, string customMoveName = null, AudioClipData customMoveAudio = default)
    {
        if (moving)
        {
            // Unlike SetHorizontalMove, this overwrites both axes.
            SetRigidbodyVelocity(new(speed * direction.x, speed * direction.y));
        }

        var guidCurrently = guid + "-move";

        if (moving)
        {
            if (EasyAudioCore.IsPlaying(guidCurrently) == false)
            {
                var clip = customMoveAudio ?? moveAudioClip;

                EasyAudioCore.PlayClip(clip.clip, clip.volume, VelsaVel.EasyAudio.AudioType.Creature, identifier: guidCurrently, enableSpatialSound: true, objectParent: transform, minDistance: 120f, maxDistance: 5f, sustainSpatial: 25f);
            }
        }
        else
        {
            EasyAudioCore.Stop(guidCurrently, 0.2f);
        }

        SetAnimatorBool(customMoveName ?? animationNameMove, moving);
    }

    internal virtual void SetRigidbodyVelocity(float x, float y)
    {
        SetRigidbodyVelocity(new Vector2(x, y));
    }

    internal virtual void SetRigidbodyVelocity(Vector2 velocity)
    {
        // Velocity writes are skipped while the body is not simulated, for example after death.
        // Movement code can keep running without moving a dead creature.
        if (rigidbody != null && rigidbody.simulated)
        {
            rigidbody.velocity = velocity;
        }
    }

    protected virtual void FlipCheck()
    {
        // The rigidbody's own velocity is used only when it is simulated and not kinematic;
        // otherwise the transform-based velocity is used. The 0.45 dead zone stops small drift
        // from flipping the sprite back and forth.
        var vel = rigidbody != null && rigidbody.simulated && rigidbody.bodyType != RigidbodyType2D.Kinematic ? rigidbody.velocity : realVelocity;
        if ((currentDirection == Direction2D.Right && vel.x <= -0.45f) || (currentDirection == Direction2D.Left && vel.x >= 0.45f))
        {
            Flip();
        }
    }

    protected virtual void Flip()
    {
        // A dead or blocked creature never flips, so its facing stays frozen through knockback and
        // death.
        if (IsDead == false && allowed)
        {
            currentDirection = currentDirection == Direction2D.Right ? Direction2D.Left : Direction2D.Right;

            // Flipping negates the x scale, which also mirrors any child objects.
            localScale = new(-localScale.x, localScale.y, localScale.z);
        }
    }

    /// <summary>
    /// Disable this object's rigidbody and colliders.
    /// </summary>
    protected virtual void DisableRigidbodyAndColliders()
    {
        RigidbodyAndCollidersActive(false);
    }

    /// <summary>
    /// The body is made kinematic and unsimulated together, and both are reversed on activation.
    /// </summary>
    protected virtual void RigidbodyAndCollidersActive(bool active)
    {
        CollidersActive(active);
        if (rigidbody != null)
        {
            rigidbody.isKinematic = !active;
            rigidbody.simulated = active;
        }
    }

    protected virtual void CollidersActive(bool active)
    {
        if (colliders != null)
        {
            foreach (var coll in colliders)
            {
                // Trigger colliders are never toggled here. Only solid colliders follow the active
                // state.
                if (coll != null && coll.isTrigger == false && coll.enabled != active)
                {
                    coll.enabled = active;
                }
            }
        }
    }

    #endregion

    #region Audio
    /// <summary>
    /// Randomly plays any of the idle audio clips after an amount of time decided by <see cref="RandomExtras.Range(Vector2, float)"/> called on this object's <see cref="idleAudioClipsPlayFrequency"/>.
    /// </summary>
    protected virtual void PlayRandomAudioClipCheckCycle()
    {
        // Idle audio needs the creature alive and active. Rescheduling below continues while dead
        // or unloaded as long as clips are set.
        if (health > 0f && gameObject.activeInHierarchy && ShouldIdleAudioClipsAutoPlay)
        {
            this.PlayAudio(ClipType.Regular);
        }

        if (ShouldIdleAudioClipsAutoPlay)
        {
            Invoke("PlayRandomAudioClipCheckCycle", RandomExtras.Range(idleAudioClipsPlayFrequency));
        }
    }

    public virtual void PlayAudio(ClipType typeToPlay)
    {
        switch (typeToPlay)
        {
            case ClipType.Death:
                PlayRandomAudio(dieAudioClips);
                break;

            case ClipType.Damaged:
                PlayRandomAudio(takeDamageAudioClips);
                break;

            case ClipType.Attack:
                PlayRandomAudio(attackAudioClips);
                break;

            case ClipType.Regular:
                if (IsDead == false)
                {
                    PlayRandomAudio(idleAudioClips);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Plays any audio clip at random from the specified list. Override the list with <paramref name="clips"/>.
    /// </summary>
    protected void PlayRandomAudio(List<AudioClipData> clips)
    {
        // An empty or null list plays nothing. The null element that reaches the params overload
        // is skipped by its clip check.
        PlayRandomAudio(clips.IsNullOrEmpty() ? null : clips.GetRandomElement());
    }

    /// <inheritdoc cref="PlayRandomAudio(List{AudioClipData})"/>
    protected void PlayRandomAudio(params AudioClipData[] clips)
    {
        var clip = clips.IsNullOrEmpty() ? null : clips.GetRandomElement();

        if (clip != null)
        {
            EasyAudioCore.PlayClip(clip.clip, clip.volume, VelsaVel.EasyAudio.AudioType.Creature, objectParent: transform, minDistance: 120f, maxDistance: 5f, sustainSpatial: 25f);
        }
    }


    #endregion

    #endregion

    #endregion

    #region Editor

    protected virtual void OnDrawGizmosSelected()
    {
        DrawCustomAttackRangeGizmo();
        DrawRandomizationGizmo();
    }

    protected void DrawCustomAttackRangeGizmo()
    {
        if (customAttackRange > 0f && ableToAttack)
        {
            DrawFilledRadiusGizmo(customAttackRange, ColorBank.sunsetOrange);
        }
    }

    protected void DrawRandomizationGizmo()
    {
        if (randomizeScale)
        {
            DrawRadiusGizmo(localScale, ColorBank.lightPurple);
            // The range multiplies the scale component by component. Example: a range of (0.7,
            // 1.3) on a scale of 2 draws radii 1.4 and 2.6.
            DrawRadiusGizmo(randomizeScaleMultiplierRange * (Vector2)localScale, ColorBank.royalPurple);
        }
    }

    protected void DrawRadiusGizmo(Vector2 minMaxRange, Color? color = default)
    {
        DrawRadiusGizmo(minMaxRange.x, minMaxRange.y, color, color);
    }

    protected void DrawRadiusGizmo(float minRadius, float maxRadius, Color? minColor = default, Color? maxColor = default)
    {
        DrawRadiusGizmo(minRadius, minColor ?? Color.yellow);
        DrawRadiusGizmo(maxRadius, maxColor ?? Color.red);
    }

    protected void DrawRadiusGizmo(float radius, Color? color = default)
    {
        Gizmos.color = color ?? Color.red;
        Gizmos.DrawWireSphere(position, radius);
    }

    protected void DrawFilledRadiusGizmo(float radius, Color? color = default, float spacing = 0.1f)
    {
        // Concentric circles are drawn at multiples of spacing, stopping short of the full radius,
        // to imitate a filled disc.
        for (float i = spacing; i < 1f; i += spacing)
        {
            Gizmos.color = color ?? Color.red;
            Gizmos.DrawWireSphere(position, radius * i);
        }
    }

    #endregion
    #region Data Collector

    /// <summary>
    /// This explicit implementation answers the interface with the component's own gameObject.
    /// </summary>
    GameObject IEntity.gameObject => gameObject;

    #endregion
}

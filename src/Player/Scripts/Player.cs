/*
 * Central player controller: it keeps health, hunger and energy, drives walking, sprinting,
 * jumping and fall damage, and runs the status timers, smoking darkness effects, item consumption,
 * damage, death and respawn. A single live component is stored in a static field, and most static
 * accessors read from it or return fixed defaults when it is null. Awake sets up the periodic
 * work: Tick runs each second and SlowTick every two seconds through InvokeRepeating, while
 * HungerDegen, DropCoin and DropFruit each re-Invoke themselves with delays that depend on
 * experience or luck. FixedUpdate applies physics movement and jump lift, and Update handles
 * visual effects, jump input and freezing the player. Input gating combines the public allowed
 * flag with a list of per-object AllowedSetter votes.
 */
using System.Collections;
using System.Collections.Generic;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using System.Linq;
using UnityEngine;
using UnityEngine.Scripting;
using UnityStandardAssets.ImageEffects;
public class Player : MonoBehaviour, IDamageableEntity
{
    /// <summary>
    /// Assigned in Awake and never cleared here, so the static accessors keep pointing at this
    /// component until another Awake replaces it.
    /// </summary>
    public static Player instance;
    /// <summary>
    /// Raised at the end of RespawnInternal, after stats, timers, smoking and sickness have been
    /// reset, so subscribers see the restored state.
    /// </summary>
    public static BasicVoidCallback onPlayerRespawn;
    public static Player getInstance
    {
        get { return instance; }
    }
    public static bool InteractionAllowed
    {
        get
        {
            // IsAlive also covers a missing instance, so interaction is refused before the player
            // exists.
            if (!IsAlive)
                return false;
            if (IsDreaming)
                return false;
            if (IsSleeping)
                return false;
            return true;
        }
    }
    public static Vector2 Position
    {
        get
        {
            // Returns the origin when there is no player, so callers get a usable vector instead
            // of needing a null check.
            return instance != null ? instance.pos : Vector2.zero;
        }
    }
    public static GameObject GameObject
    {
        get
        {
            return instance != null ? instance.gameObject : null;
        }
    }
    public static Transform Transform
    {
        get
        {
            return instance?.transform;
        }
    }
    [Preserve]
    internal static bool IsAlive
    {
        get
        {
            // Requires strictly positive health, so a player at exactly zero already counts as
            // dead.
            return instance != null && instance.health > 0;
        }
    }
    [Preserve]
    internal static bool IsDreaming
    {
        get
        {
            return GameInfo.dreaming;
        }
    }
    [Preserve]
    internal static bool IsSleeping
    {
        get
        {
            return Sun.IsSleeping;
        }
    }
    [Preserve]
    internal static int AttackDamage
    {
        get
        {
            // Base weapon damage plus the experience bonus; item modifiers are not included in
            // this sum.
            return PlayerAttack.DamageValue + ExperienceManager.AttackDamageValue;
        }
    }

    /// <summary>
    /// One vote on whether the player may act, tied to a Unity Object. Value reports true once the
    /// reference no longer passes Unity's null check, so a destroyed owner cannot keep the player
    /// blocked.
    /// </summary>
    [System.Serializable]
    class AllowedSetter
    {
        private readonly Object reference;
        public bool Value
        {
            get
            {
                return value || !IsValid;
            }
        }
        public bool IsValid
        {
            get
            {
                return reference != null;
            }
        }

        /// <summary>
        /// The constructor always overwrites this, so the initializer only matters if an instance
        /// is made without it, for example through serialization.
        /// </summary>
        bool value = true;
        public AllowedSetter(bool value, Object reference)
        {
            this.value = value;
            this.reference = reference;
        }
        public bool IsReference(Object compare)
        {
            // Both sides must be non-null, so a null reference never matches an existing entry and
            // always gets a new setter.
            return compare != null && reference != null && reference.Equals(compare);
        }
        public void SetValue(bool value)
        {
            this.value = value;
        }
    }
    /// <summary>
    /// Entries are added by GetSafeAllowedSetter and removed lazily by IsAllowedFromAllowedSetters
    /// once their reference is gone.
    /// </summary>
    List<AllowedSetter> allowedSetters = new List<AllowedSetter>();
    private bool IsAllowedFromAllowedSetters
    {
        get
        {
            if (allowedSetters != null && allowedSetters.Count > 0)
            {
                // Walks backward so RemoveAt does not shift entries that are still unvisited. It
                // returns at the first blocking vote, so invalid entries at lower indexes are only
                // pruned on a later call that reaches them.
                for (int i = allowedSetters.Count - 1; i >= 0; i--)
                {
                    if (allowedSetters[i] == null || !allowedSetters[i].IsValid)
                    {
                        allowedSetters.RemoveAt(i);
                        continue;
                    }
                    if (!allowedSetters[i].Value)
                        return false;
                }
            }
            return true;
        }
    }
    [Preserve]
    internal bool IsAllowed
    {
        get
        {
            // The development console overrides every other rule and always blocks input.
            if (DevelopmentConsole.IsActive)
                return false;
            // A visible UI blocks the player only when the pointer is not active and the last
            // device was not a mouse. For example, a menu opened with a gamepad blocks, but the
            // same menu used with a mouse does not.
            if (UIManager.IsAnyUIVisible && !InputInfo.IsPointerActive && !InputInfo.LastUsedDeviceWasMouse)
                return false;
            // The public flag and every live setter must agree; either one alone can block.
            return allowed && IsAllowedFromAllowedSetters;
        }
    }
    public bool IsMovementAllowed
    {
        get
        {
            // Checked first so an inactive player state stops movement before the other gates are
            // evaluated.
            if (!UIManager.IsPlayerActive)
                return false;
            if (!IsAllowed)
                return false;
            if (health <= 0)
                return false;
            // The last gate lets dialogue freeze movement even when every other check passes.
            return DialogueManager.PlayerMovementAllowed;
        }
    }
    public bool IsJumpAllowed
    {
        get
        {
            // jumpCooled is not checked here. A new jump needs movement to be allowed, the
            // previous Jump coroutine to have ended (the jumping flag is false), and ground
            // contact.
            if (!IsMovementAllowed)
                return false;
            if (IsJumping)
                return false;
            return grounded;
        }
    }
    [Preserve]
    public static Direction2D FacingDirection
    {
        get
        {
            if (instance == null)
                return Direction2D.None;

            // A player facing left returns Left, never None; None only means there is no instance.
            return instance.facingRight ? Direction2D.Right : Direction2D.Left;
        }
    }
    public static bool IsJumping
    {
        get
        {
            return instance != null && instance.jumping;
        }
    }

    public static float Health
    {
        get
        {
            // The default of 100 matches the base part of MaxHealth when experience adds nothing.
            return instance != null ? instance.health : 100;
        }
    }
    public static float MaxHealth
    {
        get
        {
            // Does not depend on the instance: 100 plus the experience health bonus, so an
            // experience value of 20 gives 120.
            return 100 + ExperienceManager.HealthValue;
        }
    }
    public static string HealthDisplay
    {
        get
        {
            // The casts truncate, so health 57.8 with max 110 shows "57/110".
            return (((int)Health).ToString() + "/" +
            ((int)MaxHealth).ToString()).GreenBonus();
        }
    }
    public static float Hunger
    {
        get
        {
            return instance != null ? instance.hunger : 2500;
        }
    }
    public static float MaxHunger
    {
        get
        {
            return instance != null ? instance.maxHunger : 2500;
        }
    }
    public static string HungerDisplay
    {
        get
        {
            return (((int)Hunger).ToString() + "/" +
            ((int)MaxHunger).ToString()).OrangeBonus();
        }
    }
    public static float Energy
    {
        get
        {
            return instance != null ? instance.energy : 200;
        }
    }
    public static float MaxEnergy
    {
        get
        {
            return instance != null ? instance.maxEnergy : 200;
        }
    }
    public static string EnergyDisplay
    {
        get
        {
            return (((int)Energy).ToString() + "/" +
            ((int)MaxEnergy).ToString()).BlueBonus();
        }
    }
    internal static int LuckValue
    {
        get
        {
            // Item luck is truncated after summing, so a total item value of 2.9 adds only 2.
            return  ExperienceManager.LuckValue + (int)PlayerInventory.GetAllAppliedItemValues(ItemValueType.Luck);
        }
    }

    internal static Animator Animator
    {
        get { return instance != null ? instance.anim : null; }
    }
    public static List<Collider2D> Colliders
    {
        get
        {
            // Without a player this returns a fresh empty list each call, so anything added to it
            // is lost.
            return instance != null ? instance.colliders : new List<Collider2D>();
        }
    }

    public List<AudioClip> damagedClips = new List<AudioClip>();
    public List<AudioClip> deathClips = new List<AudioClip>();
    public List<AudioClip> jumpClips = new List<AudioClip>();
    public List<AudioClip> stepWalkClips = new List<AudioClip>();
    public List<AudioClip> stepSprintClips = new List<AudioClip>();
    public List<AudioClip> coinClips = new List<AudioClip>();

    public AudioSource walkAudioSource;
    public AudioSource sprintAudioSource;
    public AudioSource attackAudioSource;
    public GameObject particals;
    public AudioSource damagedAudioSource;
    public AudioSource luckAudioSource;
    public AudioSource heartAudioSource;

    public VignetteAndChromaticAberration darkness;
    public DesaturateEffect happiness;

    public bool godMode = false;
    /// <summary>
    /// Set false when a jump starts and true 0.3 s later by JumpCooled.
    /// </summary>
    public bool jumpCooled = true;
    /// <summary>
    /// Combined with the AllowedSetter votes in IsAllowed; Reset and RespawnInternal set it back to
    /// true.
    /// </summary>
    public bool allowed = true;
    public bool grounded = false;
    public bool facingRight = false;
    /// <summary>
    /// fullyInWater and semiInWater are only read here; they are expected to be set from elsewhere.
    /// Either one cancels the fall damage being built up.
    /// </summary>
    public bool fullyInWater = false;
    public bool semiInWater = false;
    public bool sprinting = false;
    public bool damaged = false;

    public Vector2 velocity
    {
        get { return rigidbody2d.velocity; }
        set { rigidbody2d.velocity = value; }
    }
    public Vector2 velocityAbs
    {
        // Uses the rigidbody's velocity. primVelocityAbs uses the measured change in position
        // instead.
        get { return new Vector2(Mathf.Abs(rigidbody2d.velocity.x), Mathf.Abs(rigidbody2d.velocity.y)); }
    }
    /// <summary>
    /// Change in position between two FixedUpdate steps (pos minus lastPos), not a per-second rate.
    /// It detects whether the body actually moved, for example when it is pressing against a wall.
    /// </summary>
    Vector2 primVelocity;
    Vector2 primVelocityAbs
    {
        get { return new Vector2(Mathf.Abs(primVelocity.x), Mathf.Abs(primVelocity.y)); }
    }

    /// <summary>
    /// Lets FixedUpdate write one more velocity after the stick returns to zero, which sets
    /// horizontal speed to 0 instead of leaving the last value.
    /// </summary>
    float previousMovementInput = 0;
    float minDetectionSpeed = 0.001f;

    public float maxHunger = 2500;
    public float maxEnergy = 200;
    public bool respawned = false;
    bool jumping = false;
    /// <summary>
    /// Sum of the vertical velocity pushes given during the current jump; Jump resets it to 0 and
    /// FixedUpdate stops pushing once it passes JumpForce / 4.5.
    /// </summary>
    public float currentJumpForceAdded = 0;
    public float energyDegen = 0.6f;
    public List<Collider2D> colliders = new List<Collider2D>();
    public Vector2 lastPos;
    /// <summary>
    /// Builds up only while airborne and falling. It is turned into raw damage on landing and
    /// cleared by water, by landing and by ResetFallTime.
    /// </summary>
    public float fallAmount = 0;
    /// <summary>
    /// Seconds left on the hunger freeze; a fresh player starts with 1200. PillCheck lowers it by 1
    /// per Tick, and while it is above 0 HungerDegen keeps hunger at maximum.
    /// </summary>
    public float gumdropTimer = 1200;
    /// <summary>
    /// One flag per pill case in ConsumeItemInternal (indexes 0 to 7); AchievementCheck needs all
    /// of them true.
    /// </summary>
    public bool[] pillsEaten = new bool[8];

    // jumping and movement values
    public float baseWalkSpeed = 5.5f;
    /// <summary>
    /// The capacity of 6 does not add elements. SetLists fills each list with six zeros because
    /// EnergyCheck and JumpBoostCheck write index 0 directly.
    /// </summary>
    public List<float> extraWalkSpeed = new List<float>(6);

    [Preserve]
    public static float BloodOverlayVisibility
    {
        get
        {
            // Rises as health falls below 40% of max. With max 100: health 20 gives (40-20)/40 =
            // 0.5, health 0 gives 1, and health 50 gives -0.25, so callers get negative values
            // above the threshold.
            return ((MaxHealth * 0.4f) - Health) / (MaxHealth * 0.4f);
        }
    }

    public float WalkSpeed
    {
        get
        {
            // Example: base 5.5, item speed 1 in slot 0, happy pill active and not sick gives 5.5
            // + 1 + 2 = 8.5, plus the experience speed value.
            float speed = baseWalkSpeed;
            foreach (float extraSpeed in extraWalkSpeed)
                speed += extraSpeed;
            if (happyEnergyTimer > 0)
                speed += 2;
            if (sick)
                speed -= 2;
            speed += ExperienceManager.SpeedValue;
            return speed;
        }
    }
    public float baseSprintSpeed = 10;
    public List<float> extraSprintSpeed = new List<float>(6);
    public float SprintSpeed
    {
        get
        {
            float speed = baseSprintSpeed;
            foreach (float extraSpeed in extraSprintSpeed)
                speed += extraSpeed;
            if (happyEnergyTimer > 0)
                speed += 3;
            if (sick)
                speed -= 4;
            // Sprint gets only 80% of the experience speed bonus, so a bonus of 5 adds 4. Sickness
            // costs 4 here but only 2 when walking.
            speed += ExperienceManager.SpeedValue * 0.8f;
            return speed;
        }
    }
    public float baseJumpForce = 1050;
    public List<float> extraJumpForce = new List<float>(6);
    public float JumpForce
    {
        get
        {
            // Adds slot 0, set by JumpBoostCheck, and the other slots to the base 1050. Sickness
            // subtracts 150 before the experience bonus is added.
            float force = baseJumpForce;
            foreach (float extraForce in extraJumpForce)
                force += extraForce;
            if (sick)
                force -= 150;
            force += ExperienceManager.JumpHeightValue;
            return force;
        }
    }

    public bool FacingRight
    {
        get { return facingRight; }
        set { facingRight = value; }
    }

    // runtime data
    public Vector2 pos
    {
        // Drops z through the implicit Vector3-to-Vector2 conversion.
        get { return transform.position; }
    }
    public Vector2 localScale
    {
        get { return transform.localScale; }
    }

    public static bool IsSmoking
    {
        get
        {
            // True while any one of the four lit smoking items is active; Update uses this each
            // frame to grow or shrink smokeTime.
            return PlayerItemsManager.IsAnyItemActive(
                ItemNameID.LitCigarette,
                ItemNameID.LitCigar,
                ItemNameID.LitVintageCigar,
                ItemNameID.LitSmokingPipe
            );
        }
    }
    public float smokeTime = 0;
    public bool fullySmoked = false;
    public static bool IsSmokeMusicOn
    {
        get
        {
            // smokeTime counts seconds of smoking, so the dark music starts after 260 s of
            // built-up smoke.
            return instance != null && instance.smokeTime >= 260;
        }
    }
    /// <summary>
    /// The three timers below are counted in seconds. The effect methods set them to 600, and
    /// PillCheck lowers them by 1 per Tick.
    /// </summary>
    public float happyEnergyTimer;
    public float healthPotionTimer;
    public float energyPotionTimer;
    public GameObject sickTears;
    public GameObject sickFlush;
    public ParticleSystem sickParticals;
    public bool sick;
    public float health;
    public float hunger;
    public float energy;

    public Animator anim;
    public AudioSource audioSource;
    public Rigidbody2D rigidbody2d;

    public void SetAnimatorIdleInstant(bool idleInstant)
    {
        anim.SetBool("instantIdle", idleInstant);
    }
    /// <summary>
    /// Destroys spawned dark beings even when there is no player. Clearing fullySmoked lets Update
    /// start reducing smokeTime again.
    /// </summary>
    public static void StopSmokeDarkness()
    {
        CreatureSpawner.DestroyAllSpawnedDarkBeings();
        if (instance != null)
        {
            instance.smokeTime = 0;
            instance.fullySmoked = false;
        }
    }
    public static void GetSick()
    {
        if (instance != null)
        {
            // The statistic is only recorded when a player exists.
            StatsAndAchievements.getInstance.gotSick = true;
            instance.sick = true;
        }
    }
    public static void StopSickness()
    {
        if (instance != null)
        {
            instance.sick = false;
        }
    }
    public static void StopHungerForADay()
    {
        if (instance != null)
        {
            // Sets the timer to 1200 seconds. Because it is set and not added, repeated use
            // restarts the timer instead of stacking.
            instance.gumdropTimer = 60 * 20;
        }
    }
    public static void HappyPillEffects()
    {
        if (instance != null)
        {
            instance.happyEnergyTimer = 60 * 10;
        }
    }
    public static void RainbowPillEffects()
    {
        // Does not touch the instance. EnergyCheck and HungerDegen read
        // OverlayRainbowPillEffect.IsActive to refill energy and pause hunger.
        OverlayRainbowPillEffect.Show(60 * 10);
    }
    public static void HealthPotionEffects()
    {
        if (instance != null)
        {
            instance.healthPotionTimer = 60 * 10;
        }
    }
    public static void EnergyPotionEffects()
    {
        if (instance != null)
        {
            instance.energyPotionTimer = 60 * 10;
        }
    }
    public static void ResetFallTime()
    {
        if (instance != null)
        {
            instance.fallAmount = 0;
        }
    }

    void Awake()
    {
        // Must come first, because RejuvenateAll reaches this component through the static
        // instance.
        instance = this;
        audioSource = GetComponent<AudioSource>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // The true argument includes inactive children; results are added to the existing
        // colliders list.
        GetComponentsInChildren(true, colliders);

        particals.SetActive(true);
        RejuvenateAll();
        // Registers with DamagableEntitiesManager; OnDestroy removes it again.
        Register(this);

        // Has to run before the first FixedUpdate, because EnergyCheck writes index 0 of the speed
        // lists.
        SetLists();

        // respawned stays false until this runs 0.6 s later, so damage and landing damage are
        // ignored just after loading.
        Invoke("Reset", 0.6f);
        Invoke("HungerDegen", 1);
        // The first coin comes after 100 - luck × 2.5 seconds, for example 75 s at luck 10.
        Invoke("DropCoin", 100 - (float)LuckValue * 2.5f);
        Invoke("DropFruit", 60 - (float)LuckValue * 2);
        InvokeRepeating("Tick", 1, 1);
        InvokeRepeating("SlowTick", 2, 2);
    }

    void Reset()
    {
        // Makes facingRight match the sprite scale: positive x scale means facing left, negative
        // means facing right.
        if (transform.localScale.x > 0 && facingRight)
            facingRight = false;
        else if (transform.localScale.x < 0 && !facingRight)
            facingRight = true;
        if (!enabled)
            enabled = true;
        // Lowers health above max to max and raises health below 1 to 1, so a loaded player never
        // starts dead.
        health = Mathf.Clamp(health, 1, MaxHealth);
        allowed = true;
        respawned = true;
    }
    protected void OnDestroy()
    {
        // Only deregisters; the static instance is left unchanged.
        Deregister(this);
    }

    void AchievementCheck()
    {
        // Sets the achievement flag once all eight pill entries are true.
        if (pillsEaten.AllTrue())
        {
            StatsAndAchievements.getInstance.ateAllDrugs = true;
        }
    }

    public void SetLists()
    {
        // Adds zeros only, so values already present in the lists are kept.
        while (extraWalkSpeed.Count < 6)
            extraWalkSpeed.Add(0);
        while (extraSprintSpeed.Count < 6)
            extraSprintSpeed.Add(0);
        while (extraJumpForce.Count < 6)
            extraJumpForce.Add(0);
    }

    /// <summary>
    /// Runs once per second from InvokeRepeating, which keeps the one-second countdown in PillCheck
    /// accurate.
    /// </summary>
    void Tick()
    {
        PillCheck();
        EnergyRegen();
        JumpBoostCheck();
    }
    /// <summary>
    /// Runs every two seconds, so hunger damage of 5 comes to 2.5 health per second while starving.
    /// </summary>
    void SlowTick()
    {
        HungerDamage();
        HealthRegen();
        AchievementCheck();
    }
    void PillCheck()
    {
        TickTimerDownByOneSecond(ref gumdropTimer);
        TickTimerDownByOneSecond(ref happyEnergyTimer);
        TickTimerDownByOneSecond(ref healthPotionTimer);
        TickTimerDownByOneSecond(ref energyPotionTimer);
    }
    /// <summary>
    /// Subtracts a whole second, so a timer at 0.4 drops to -0.6, and the next call sets it to 0.
    /// </summary>
    void TickTimerDownByOneSecond(ref float timer)
    {
        if (timer > 0)
            timer -= 1;
        else
            timer = 0;
    }
    void DropFruit()
    {
        // The head item's linked list is only read when the fruit hat is active.
        if (PlayerItemsManager.IsItemActive(ItemNameID.FruityHat))
            if (health > 0)
            {
                var fruit = PlayerInventory.EquipedHeadItem.Details.Linked.RandomItem();
                ItemDatabase.InstantiateItemPrefabs(fruit.ID, fruit.Value, transform.position);
            }
        // Luck 10 gives 60 - 20 = 40 s. The clamp stops the delay at 0.1 s once luck reaches 30,
        // and caps negative luck at 120 s.
        Invoke("DropFruit", Mathf.Clamp(60 - (float)LuckValue * 2, 0.1f, 120));
    }
    void DropCoin()
    {
        // Zero or negative luck drops nothing, but the method still reschedules itself.
        if (LuckValue > 0)
        {
            luckAudioSource.clip = coinClips.GetRandomItem();
            luckAudioSource.Play();
            StatsAndAchievements.getInstance.luckCoins += 1;
            ExtraFunctions.InstaniateObject("Prefabs/Coin", pos, Quaternion.identity);
        }
        // This delay is not clamped: luck 10 gives 75 s, and negative luck stretches it beyond 100
        // s.
        Invoke("DropCoin", 100 - (float)LuckValue * 2.5f);
    }
    void EnergyRegen()
    {
        // Regeneration stops while sprinting and once energy is above 205, so one step can carry
        // energy past maxEnergy.
        if (health <= 0 || sprinting || energy > 205)
            return;
        energy += 5;
        energy += ExperienceManager.EnergryRegenerationValue;
        // Sickness removes 6, which cancels the base 5, so sick energy regeneration depends on the
        // experience and item bonuses.
        if (sick)
            energy -= 6;
        energy += PlayerInventory.GetAllAppliedItemValues(ItemValueType.EnergyRegeneration) * 2;
    }
    protected void EnergyCheck()
    {
        // Runs every FixedUpdate. The sum of item speed values goes into slot 0 of both speed
        // lists and replaces the previous value there.
        float speedbuff = PlayerInventory.GetAllAppliedItemValues(ItemValueType.Speed);
        if (PlayerItemsManager.IsAnyItemActive(ItemNameID.Zedband, ItemNameID.NaturalHat))
            energyDegen = 0;
        else
            energyDegen = 0.6f;
        // energyDegen is 0 whenever the Zedband or NaturalHat is active, so those items keep
        // energy full.
        if (energyDegen <= 0 || OverlayRainbowPillEffect.IsActive || energyPotionTimer > 0)
            energy = maxEnergy;
        extraSprintSpeed[0] = speedbuff;
        extraWalkSpeed[0] = speedbuff;
    }
    protected void JumpBoostCheck()
    {
        // Example: an item jump value of 3 adds (3 / 3) × 100 = 100 jump force. Slot 0 is
        // recalculated every Tick.
        extraJumpForce[0] = (PlayerInventory.GetAllAppliedItemValues(ItemValueType.JumpHeight) / 3) * 100;
    }
    protected void HungerDegen()
    {
        if (health > 0 && hunger > 0 && gumdropTimer <= 0 && !OverlayRainbowPillEffect.IsActive)
        {
            // The base loss is 3 per call, 6 when sick, plus item hunger degeneration. A negative
            // total leaves hunger unchanged instead of adding to it.
            float value = 3;
            if (sick)
                value += 3;
            value += PlayerInventory.GetAllAppliedItemValues(ItemValueType.HungerDegeneration);
            if (value > 0)
                hunger -= value;
        }
        if (hunger < -10)
        {
            // Sets a floor of -10, so after eating, hunger recovers from at most ten below zero.
            hunger = -10;
        }
        if (gumdropTimer > 0)
        {
            hunger = maxHunger;
        }
        // Reschedules itself; a larger experience value means a longer delay and slower hunger.
        Invoke("HungerDegen", 1 + ExperienceManager.HungerDegenerationValue);
    }
    void HungerDamage()
    {
        if (hunger <= 0)
        {
            // Raw damage, so defence does not reduce starvation.
            TakeDamage(5, true);
        }
    }
    protected void HealthRegen()
    {
        // Blocked input, such as an open console or menu, also pauses health regeneration.
        if (!IsAllowed || health <= 0)
            return;

        if (health < MaxHealth)
        {
            // At 99/100 with a potion, health reaches 102 plus item regeneration; the next call
            // resets it to exactly max.
            if (healthPotionTimer > 0)
                health += 3;
            health += PlayerInventory.GetAllAppliedItemValues(ItemValueType.HealthRegeneration);
        }
        else
        {
            health = MaxHealth;
        }
    }
    void FixedUpdate()
    {
        // Uses the last position recorded in the previous step; the order in this method depends
        // on lastPos being updated at the very end.
        primVelocity = pos - lastPos;
        float input = InputManager.Player.Movement.x;
        float absoluteInput = Mathf.Abs(input);

        // Ground contact is read from a separate ground-check collider against two named layers;
        // with no checker the player always counts as airborne.
        grounded = PlayerColliders.GroundCheck != null && PlayerColliders.GroundCheck.IsTouchingLayers(LayerMask.GetMask("Locations", "IgnoreEverythingButPlayerAndGround"));

        EnergyCheck();

        // Velocity is only written while there is input or there was input in the previous step,
        // so physics keeps control of horizontal motion when the player is idle.
        if (absoluteInput > minDetectionSpeed || Mathf.Abs(previousMovementInput) > 0.1f)
        {
            if (IsMovementAllowed)
            {
                float speed = sprinting ? SprintSpeed : WalkSpeed;
                rigidbody2d.velocity = new Vector2(input * speed, rigidbody2d.velocity.y);
            }
        }

        // The run animation needs input, real movement, ground contact and permission; otherwise
        // it is forced to 0.
        if (absoluteInput < minDetectionSpeed ||
            primVelocityAbs.x < minDetectionSpeed ||
            !grounded ||
            !IsMovementAllowed ||
            health <= 0)
        {
            anim.SetFloat("speed", 0);
        }
        else
        {
            anim.SetFloat("speed", absoluteInput);
        }
        // Sprinting needs hunger above 300, some energy and actual movement. Each physics step
        // costs energyDegen, which is 0.6 by default.
        if (IsMovementAllowed && hunger > 300 && InputManager.Player.Sprint && energy > 0 && absoluteInput > minDetectionSpeed && primVelocityAbs.x > minDetectionSpeed && health > 0)
        {
            sprinting = true;
            energy -= energyDegen;
            // sprinting stays true in the air, but the sprint animation only plays on the ground.
            anim.SetBool("sprinting", grounded);
        }
        else
        {
            anim.SetBool("sprinting", false);
            sprinting = false;
        }
        anim.SetBool("grounded", grounded);

        if (IsMovementAllowed && health > 0)
        {
            // Flips only when the input sign differs from the current facing, so holding a
            // direction flips once.
            if (input > 0 && !facingRight)
            {
                ExtraFunctions.Flip(gameObject, ref facingRight);
            }
            else if (input < 0 && facingRight)
            {
                ExtraFunctions.Flip(gameObject, ref facingRight);
            }
        }

        if (!grounded)
        {
            // Only downward motion adds up, at a third of the drop and only when
            // ExtraFunctions.Overlap passes for the two positions with 6. Water clears it every
            // airborne step.
            if (pos.y - lastPos.y < 0 && ExtraFunctions.Overlap(pos, lastPos, 6))
            {
                fallAmount -= (pos.y - lastPos.y) / 3;
            }
            if (fullyInWater || semiInWater)
            {
                fallAmount = 0;
            }
        }
        else
        {
            // Example: a 30-unit drop gives fallAmount 10, and landing deals raw damage of 20.
            // Anything up to 5 is free, and nothing happens before respawned is set.
            if (fallAmount > 5 && respawned)
            {
                TakeDamage((int)(fallAmount * 2), true);
            }
            fallAmount = 0;
        }

        if (jumping)
        {
            // With base force 1050, each step sets vertical velocity to 13.125 until the total
            // added passes 233.33. That takes 18 steps (17 × 13.125 = 223.125 is still under the
            // limit), and releasing jump earlier stops the push.
            float jumpForceAdded = JumpForce / 80;
            if (currentJumpForceAdded <= JumpForce / 4.5f)
            {
                rigidbody2d.velocity = new Vector2(velocity.x, jumpForceAdded);
                currentJumpForceAdded += jumpForceAdded;
            }
        }
        lastPos = transform.position;
        previousMovementInput = input;
    }

    void Update()
    {
        if (IsSmoking)
        {
            // 1/(1/deltaTime) equals deltaTime, so smokeTime counts seconds and is capped at 600.
            // Once fullySmoked is set it no longer decays until StopSmokeDarkness clears the flag.
            if (smokeTime < 60 * 10)
                smokeTime += (1f / (1f / Time.deltaTime));
            else
            {
                fullySmoked = true;
                smokeTime = 60 * 10;
            }
        }
        else
        {
            if (!fullySmoked)
            {
                if (smokeTime > 0)
                    smokeTime -= (1f / (1f / Time.deltaTime));
                else
                    smokeTime = 0;
            }
        }
        if (smokeTime >= 100)
        {
            // Effects scale with the smoke above 100 s. At smokeTime 240 the heart volume is 0.7,
            // intensity 1.0, blur 0.028, blur distance 2.8 and chromatic aberration about 0.93.
            heartAudioSource.volume = (smokeTime - 100) / 200;
            darkness.intensity = (smokeTime - 100) / 140;
            darkness.blur = (smokeTime - 100) / 5000;
            darkness.blurDistance = (smokeTime - 100) / 50;
            darkness.chromaticAberration = (smokeTime - 100) / 150;
            // The enabled checks avoid setting enabled again every frame.
            if (!heartAudioSource.enabled)
                heartAudioSource.enabled = true;
            if (!darkness.enabled)
                darkness.enabled = true;
        }
        else
        {
            if (heartAudioSource.enabled)
                heartAudioSource.enabled = false;
            if (darkness.enabled)
                darkness.enabled = false;
        }

        // The switch is made only while the dark-music flag is false. Leaving the smoke state only
        // clears the flag and does not change the track here.
        if (IsSmokeMusicOn && !AudioHandler.instance.darkMusicOn)
        {
            AudioHandler.instance.SetSavedAsThis();
            AudioHandler.instance.ChangeAudio(AudioHandler.instance.darkMusic);
        }
        else
        {
            if (!IsSmokeMusicOn && AudioHandler.instance.darkMusicOn)
            {
                AudioHandler.instance.darkMusicOn = false;
            }
        }
        // Eases toward smokeTime / 500 at 3.5 per second, so 600 s of smoke aims at 1.2. The happy
        // timer pushes the second effect negative, for example -2.4 at 600 s.
        GameInfo.saturationEffect.desaturateAmount = Mathf.Lerp(GameInfo.saturationEffect.desaturateAmount, smokeTime / 500, 3.5f * Time.deltaTime);
        happiness.desaturateAmount = Mathf.Lerp(happiness.desaturateAmount, -(happyEnergyTimer / 250), 3.5f * Time.deltaTime);
        sickTears.SetActiveSafe(sick);
        sickFlush.SetActiveSafe(sick);
        ParticleSystem.EmissionModule emission = sickParticals.emission;
        emission.enabled = sick;

        // Checked every frame, so a kit in the inventory is used automatically as soon as health
        // reaches 20 or less.
        if (health <= 20)
        {
            UseMedicalKitCheck();
        }

        // Jump
        if (IsJumpAllowed)
        {
            if (InputManager.Player.Jump)
            {
                // Starting the coroutine sets jumping, which makes IsJumpAllowed false until jump
                // is released, so holding the button starts only one coroutine.
                StartCoroutine(Jump());
            }
        }

        //Dialogue Freeze
        if (!IsMovementAllowed)
        {
            // Clears horizontal speed and action animations every frame while movement is blocked,
            // for example during dialogue.
            Stop();
        }
    }

    bool UseMedicalKitCheck()
    {
        // The half kit is tried first. The result reports whether a kit was present, not whether
        // TryUse succeeded.
        if (PlayerInventory.Contains(ItemNameID.HalfMedicalKit))
        {
            PlayerInventory.GetFirstSlotContaining(ItemNameID.HalfMedicalKit).TryUse(Position);
            return true;
        }
        if (PlayerInventory.Contains(ItemNameID.MedicalKit))
        {
            PlayerInventory.GetFirstSlotContaining(ItemNameID.MedicalKit).TryUse(Position);
            return true;
        }
        return false;
    }
    public void StepWalkAudio()
    {
        walkAudioSource.clip = stepWalkClips.RandomItem();
        walkAudioSource.Play();
    }
    public void StepSprintAudio()
    {
        sprintAudioSource.clip = stepSprintClips.RandomItem();
        sprintAudioSource.Play();
    }
    public void TakeDamage(int amount, bool rawDamage = false)
    {
        // Damage is ignored entirely in god mode or while dreaming.
        if (!(godMode || IsDreaming))
            StartCoroutine(DamageWork(amount, rawDamage));
    }
    IEnumerator DamageWork(int amount, bool rawDamage)
    {
        // Ignores hits once dead or before respawned is set, which covers load, death and the
        // first half second after respawn.
        if (health <= 0 || !respawned)
            yield break;

        RokzinChief.Instance?.OnPlayerTakeDamage();
        anim.SetBool("damaged", true);
        OverlayDisplay.ShowDamageFlash(0.4f);
        damaged = true;
        if (!rawDamage)
        {
            // Only non-raw damage is reduced. Example: 20 damage with item defence 5 and
            // experience defence 3 leaves 12. Defence can push it to zero or below, which then
            // deals no damage.
            amount -= (int)PlayerInventory.GetAllAppliedItemValues(ItemValueType.Defence);
            amount -= ExperienceManager.DefenceValue;
        }
        if (health - amount <= 0)
        {
            // A lethal hit uses a kit and reduces the damage by current health plus 100. At health
            // 10, a hit of 30 becomes 30 - 110 = -80, so no damage is applied.
            if (UseMedicalKitCheck())
            {
                amount -= (int)(health + 100);
            }
        }
        if (amount > 0)
        {
            health -= amount;
            damagedAudioSource.clip = damagedClips.GetRandomItem();
            damagedAudioSource.Play();
        }
        if (health <= 0)
        {
            Death();
        }
        // The damaged state lasts 0.2 s, even after death, before attacking is stopped and the
        // flag is cleared.
        yield return new WaitForSeconds(0.2f);
        StopAttacking();
        anim.SetBool("damaged", false);
        damaged = false;
    }

    void Death()
    {
        // Clearing respawned first blocks further DamageWork calls while the death sequence runs.
        respawned = false;
        StopAttacking();
        anim.SetBool("dead", true);
        damagedAudioSource.clip = deathClips.GetRandomItem();
        damagedAudioSource.Play();
        // During a boss fight the inventory death handling is skipped.
        if (!GameInfo.bossFightInProgress)
            PlayerInventory.OnPlayerDeath();
        Invoke("ShowDeadMenu", 2);
    }
    void ShowDeadMenu()
    {
        PauseMenu.SetDeadMenuActive(true);
    }

    internal static void Respawn()
    {
        if (instance != null)
            instance.RespawnInternal();
    }

    void RespawnInternal()
    {
        // Detaching keeps the world position, so a player who died while attached to a parent
        // respawns free of it.
        if (transform.parent != null)
            transform.SetParent(null, true);
        allowed = true;
        // Respawn stats are fixed values rather than maxima, so the player returns weakened:
        // energy 90, health 85, hunger 1000.
        energy = 90;
        health = 85;
        hunger = 1000;
        anim.SetBool("dead", false);
        anim.SetBool("damaged", true);
        gumdropTimer = 0;
        happyEnergyTimer = 0;
        OverlayRainbowPillEffect.Stop(5);
        healthPotionTimer = 0;
        energyPotionTimer = 0;
        StopSmokeDarkness();
        StopSickness();
        onPlayerRespawn?.Invoke();
        // The damaged animation stays on and damage stays blocked for 0.5 s, until LateRespawnWork
        // sets respawned again.
        Invoke("LateRespawnWork", 0.5f);
    }
    void LateRespawnWork()
    {
        anim.SetBool("damaged", false);
        respawned = true;
    }

    public void KillCreature()
    {
        // Vampirism healing is not clamped here; HealthRegen brings health back down to max on its
        // next call.
        health += PlayerInventory.GetAllAppliedItemValues(ItemValueType.Vampirism);
        if (PlayerInventory.IsEquiped(ItemNameID.LegendarySword))
            StatsAndAchievements.getInstance.creaturesKilledWithLegendarySword += 1;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public EntityNameID GetEntityNameID()
    {
        return EntityNameID.NULL;
    }

    public bool IsCombustible()
    {
        return true;
    }
    public float GetCurrentHealth()
    {
        return health;
    }
    public float GetMaxHealth()
    {
        return MaxHealth;
    }
    public virtual void TakeDamage(float value, DamageType type)
    {
        // The float is truncated and the damage type is ignored; the hit goes through as normal
        // damage, so defence applies.
        TakeDamage((int)value);
    }
    public void Register(IDamageableEntity entity)
    {
        DamagableEntitiesManager.Register(entity);
    }
    public void Deregister(IDamageableEntity entity)
    {
        DamagableEntitiesManager.Deregister(entity);
    }

    IEnumerator Jump()
    {
        // Cooldown and push total are reset before the jumping flag is set, so the first
        // FixedUpdate of the jump starts from zero.
        jumpCooled = false;

        currentJumpForceAdded = 0;
        Invoke("JumpCooled", 0.3f);

        audioSource.clip = jumpClips.GetRandomItem();
        audioSource.Play();
        jumping = true;

        // Waits one frame at a time while jump is held; releasing it ends the lift in FixedUpdate.
        while (InputManager.Player.Jump)
        {
            yield return null;
        }

        jumping = false;
    }
    void JumpCooled()
    {
        jumpCooled = true;
    }

    void BlinkChance()
    {
        anim.SetBool("blinking", ExtraFunctions.RandomValue(1, 4));
    }
    public void StopAttacking()
    {
        // Stops the attack system and clears the matching animation flag together.
        PlayerAttack.StopAttacking();
        anim.SetBool("attacking", false);
    }

    void Stop()
    {
        // Keeps vertical velocity, so a blocked player can still fall.
        rigidbody2d.velocity = new Vector2(0, rigidbody2d.velocity.y);
        anim.SetFloat("speed", 0);
        anim.SetBool("sprinting", false);
        anim.SetBool("attacking", false);
    }

    public static void SetAllowed(bool value, Object reference)
    {
        // Does nothing without a player. Each reference keeps one setter, so later calls with the
        // same object update its vote instead of adding a new one.
        if (instance != null)
            instance.SetAllowedInternal(value, reference);
    }
    void SetAllowedInternal(bool value, Object reference)
    {
        GetSafeAllowedSetter(reference).SetValue(value);
    }
    AllowedSetter GetSafeAllowedSetter(Object reference)
    {
        foreach (AllowedSetter allowed in allowedSetters)
            if (allowed != null && allowed.IsReference(reference))
                return allowed;

        // A new setter starts at true and is then given the requested value by SetAllowedInternal.
        AllowedSetter newSetter = new AllowedSetter(true, reference);
        allowedSetters.Add(newSetter);
        return newSetter;
    }

    [Preserve]
    public static void RejuvenateAll()
    {
        if (instance != null)
            instance.RejuvenateAllInternal();
    }
    void RejuvenateAllInternal()
    {
        // Fills all three stats to their current maxima, so experience bonuses in MaxHealth are
        // included.
        health = MaxHealth;
        hunger = MaxHunger;
        energy = MaxEnergy;
    }

    [Preserve]
    internal static void ConsumeItem(ItemDetails itemDetails)
    {
        if (instance != null)
            instance.ConsumeItemInternal(itemDetails);
    }
    void ConsumeItemInternal(ItemDetails itemDetails)
    {
        // Values are scaled and not clamped: food 4 adds 100 hunger, energy 10 adds 20 energy, and
        // health is added unchanged.
        foreach (ItemDetails.ValueItem item in itemDetails.Values)
        {
            switch (item.Type)
            {
                case ItemValueType.Health:
                    health += item.Value;
                    break;
                case ItemValueType.Food:
                    hunger += item.Value * 25;
                    break;
                case ItemValueType.Energy:
                    energy += item.Value * 2;
                    break;
            }
        }
        switch (itemDetails.ID)
        {
            case 28: HealthPotionEffects(); break;
            case 144: EnergyPotionEffects(); break;
            case 203: DreamHandler.instance.ateCrumpetWeed = true; break;
            case 44: StatsAndAchievements.getInstance.ateHoney = true; break;
            case 186: StatsAndAchievements.getInstance.poisonFruitsEaten += 1; break;
            case 213: StatsAndAchievements.getInstance.glowFruitsEaten += 1; break;
            case 305:
                ExperienceManager.IncreaseLevel(false);
                StatsAndAchievements.getInstance.gingerbreadCookiesEaten += 1;
                break;
            case 182: StatsAndAchievements.getInstance.plumsEaten += 1; break;
            case 344:
                GameInfo.playerScript.hunger *= 0.5f;
                GameInfo.playerScript.health *= 0.2f;
                // Zero damage still plays the damage flash and animation without lowering health,
                // because only a positive amount is subtracted.
                GameInfo.playerScript.TakeDamage(0);
                GameInfo.playerScript.energy = 0;
                StopSmokeDarkness();
                break;
            case 356: StatsAndAchievements.getInstance.ateOrange = true; break;
            case 357:
                // Each pill case records its flag before its random effect, so the achievement
                // depends on eating, not on the outcome.
                if (instance != null) instance.pillsEaten[0] = true;
                StopSickness();
                if (CRandom.Boolean(4, 10))
                    StopSmokeDarkness();
                break;
            case 358:
                if (instance != null) instance.pillsEaten[1] = true;
                if (CRandom.Boolean(1, 100))
                    GetSick();
                break;
            case 359:
                if (instance != null) instance.pillsEaten[2] = true;
                if (CRandom.Boolean(2, 100))
                    GetSick();
                else
                    StopHungerForADay();
                break;
            case 360:
                if (instance != null) instance.pillsEaten[3] = true;
                if (CRandom.Boolean(10, 100))
                    GetSick();
                else
                    HappyPillEffects();
                break;
            case 361:
                if (instance != null) instance.pillsEaten[4] = true;
                if (CRandom.Boolean(1, 100))
                    GetSick();
                break;
            case 362:
                if (instance != null) instance.pillsEaten[5] = true;
                if (CRandom.Boolean(60, 100))
                    StopSickness();
                break;
            case 363:
                if (instance != null) instance.pillsEaten[6] = true;
                if (CRandom.Boolean(5, 100))
                    GetSick();
                else if (CRandom.Boolean(20, 100))
                    StopSmokeDarkness();
                break;
            case 364:
                if (instance != null) instance.pillsEaten[7] = true;
                if (CRandom.Boolean(5, 100))
                    GetSick();
                else
                    RainbowPillEffects();
                break;
        }
        // Items that reduce health can kill the player here directly, without going through
        // DamageWork.
        if (health <= 0)
        {
            Death();
        }
    }

    [Preserve]
    public static bool IsPlayerCollider(params Collider2D[] colliders)
    {
        // Delegates the check to PlayerColliders for the given colliders.
        return PlayerColliders.IsPlayer(colliders);
    }

    [Preserve]
    public static void RemoveFromParent()
    {
        if (instance != null)
            instance.transform.SetParent(null, true);
    }

}

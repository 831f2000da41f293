/*
 * Base behaviour for a 2D creature: it tracks health, takes damage with knockback, attacks either
 * the player or other damageable objects in range, dies with drops and experience, and can respawn
 * at its starting spot. Awake caches components, records the starting health, colour and position,
 * registers with the game's managers, and schedules AliveCheck and a repeating Tick. Trigger
 * events and PhysicsUpdate decide who is in range; Update starts Attack once attackTimer reaches
 * timeBetweenAttack, GiveDamage hits the targets, and ResetAttack rearms. TakeDamage leads to Die
 * once health reaches zero, and Tick then counts up to Respawn. The health field is the shared
 * state that nearly every method checks before it acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyInventory;
using VelsaVel.EasyEntities;

[RequireComponent(typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D))]
public class Creature : MonoBehaviour, IPosition, IActiveStatus, IDamageableEntity, IEntity
{
    [SerializeField]
    protected EntityNameID entityNameID = EntityNameID.NULL;

    public string guid;
    public bool canTakeDamage = true;

    /// <summary>
    /// Whatever value this holds when Awake runs is copied into vanillaHealth, so the inspector
    /// value is both the starting and the maximum health.
    /// </summary>
    public int health = 60;
    public float expForKilling = 4f;

    public Color fadeOutColour = new Color(1, 1, 1, 0);

    public bool hasKnockback = true;
    public float knockbackTime = 0.2f; //The time they have to wait after taking damage to act as they were before 
                                       //Example: (A zombie will wait 0.2 secs after taking damage to move or attack the player)

    public Vector2 knockbackForce = new Vector2(200, 100); //The direction the creature will be knocked back (Need to flip x ^^)

    public bool canCatchOnFire = true;

    public bool disableCollidersOnDeath = true;

    public bool dropItemsOnDeath;
    public List<ItemContainer> dropItems = new List<ItemContainer>();

    public bool dropObjectsOnDeath;
    public List<PathContainer> dropObjects = new List<PathContainer>();

    public bool respawn = true;
    /// <summary>
    /// Lower and upper bounds in seconds. Die picks neededRespawnTime between them, and Tick counts
    /// currentRespawnTime up to it while the creature is dead.
    /// </summary>
    public Vector2 respawnTime = new Vector2(400, 600);
    public float currentRespawnTime = 0;
    public float neededRespawnTime;

    public bool canAttack = true;
    public int attackDamage = 10;
    public float timeBetweenAttack = 0.5f;

    public bool hasAttackAnim = true;
    public string attackBoolName = "Attacking";

    public Attackables attackables = Attackables.Player;
    public bool attackRangeIsTrigger = true;
    public float customAttackRange = 2;

    /// <summary>
    /// allowed is set false when knockback starts and true again in ResetDamaged or Respawn;
    /// loadScene makes Awake register the colliders with ExtraFunctions.
    /// </summary>
    public bool loadScene = true, unloadAtDistance = true, allowed = true; 

    public List<AudioClip> deathClips = new List<AudioClip>();
    public List<AudioClip> damagedClips = new List<AudioClip>();
    public List<AudioClip> regularClips = new List<AudioClip>();
    public List<AudioClip> attackClips = new List<AudioClip>(); 

    protected Animator anim;
    [SerializeField] protected Animator overrideAnim;
    /// <summary>
    /// Reads prefer overrideAnim when it is set, but the setter only writes anim, so an assigned
    /// override always wins over the cached Animator.
    /// </summary>
    protected Animator SafeAnimator { get { if (overrideAnim != null) return overrideAnim; else return anim; } set { anim = value; } }
    public Rigidbody2D rigidbody2d;
    protected Collider2D[] colliders;
    protected AudioSource audioSource;
    public SpriteRenderer spriteRenderer;
    public bool facingRight = false;

    public bool IsActive { get { return enabled && gameObject.activeInHierarchy && health > 0; } }
    /// <summary>
    /// If the creature sits inside its parent UnloadScene, it stays loaded only while that scene is
    /// near the player. With no such scene, or when it is outside it, it stays loaded only while it
    /// passes the 200-unit CMath.Overlap check against the player's position.
    /// </summary>
    public bool loadThis { get { return (unloadScene != null && unloadScene.InScene(gameObject) && unloadScene.NearScene(GameInfo.player)) || ((unloadScene != null && !unloadScene.InScene(gameObject) || unloadScene == null) && CMath.Overlap(Position, PlayerPos, 200)); } }

    protected PorkiesAttack activePorky;

    protected bool atPlayer;
    protected bool canAttackPlayer;
    protected bool attacking;

    protected Vector2 primativeVelocity;
    public Vector2 primativeVelocityAbs { get { return new Vector2(Mathf.Abs(primativeVelocity.x), Mathf.Abs(primativeVelocity.y)); } }

    private Vector2 lastPos;
    private List<BaseHealth> activeCreatures1 = new List<BaseHealth>();
    private List<Creature> activeCreatures2 = new List<Creature>();

    private Color vanillaColour;
    private Vector2 respawnPosition;

    protected int vanillaHealth;

    public Vector2 RigidbodyVelocity {
        get {
            if (rigidbody2d != null) return rigidbody2d.velocity;
            else return Vector2.zero;
        }
        set {
            if (rigidbody2d != null) rigidbody2d.velocity = value;
        }
    }

    public Vector2 RigidbodyAbsoluteVelocity { get { return new Vector2(Mathf.Abs(RigidbodyVelocity.x), Mathf.Abs(RigidbodyVelocity.y)); } }
    /// <summary>
    /// Only horizontal speed counts, so a creature that is just falling does not report as moving.
    /// </summary>
    public bool IsRigidbodyMoving {  get { return RigidbodyAbsoluteVelocity.x > 0.25f; } }

    public int StartingHealth { get { return vanillaHealth; } }
    public int originalHealth { get { return vanillaHealth; } }
    public int maxHealth { get { return vanillaHealth; } }

    public bool CanAttackPlayer {  get { return canAttackPlayer; }  set { canAttackPlayer = value; } }

    private bool attackableCooldown = false;
    protected float attackTimer;

    private UnloadScene unloadScene;

    public Vector2 Position {
        get {
            return transform.position;
        }
        set {
            transform.position = value;
        }
    }
    public Vector2 localPosition {
        get {
            return transform.localPosition;
        }
        set {
            transform.localPosition = value;
        }
    }
    public GameObject PlayerObj { get { return GameInfo.player; } }
    public Vector2 PlayerPos { get { if (GameInfo.player != null) return GameInfo.player.transform.position; else return new Vector2(0, 0); } }
    public Vector2 playerPos { get { if (GameInfo.player != null) return GameInfo.player.transform.position; else return new Vector2(0, 0); } }
    public Player PlayerScript { get { return GameInfo.playerScript; } }
    public int playerHealth { get { return GameInfo.playerHealth; } }

    /// <summary>
    /// Integer percentage of the starting health, e.g. 45 * 100 / 60 = 75.
    /// </summary>
    public int healthPercent { get { return health * 100 / StartingHealth; } }

    public EntityNameID NameID { get { return entityNameID; } }

    protected virtual void Awake()
    {
        // The same component lookup runs twice per check; a missing component leaves the cached
        // field at its current value.
        if (GetComponent<Animator>() != null)
            SafeAnimator = GetComponent<Animator>();

        if (GetComponent<Rigidbody2D>() != null)
            rigidbody2d = GetComponent<Rigidbody2D>();

        if (GetComponents<Collider2D>() != null)
            colliders = GetComponents<Collider2D>();

        if (GetComponent<AudioSource>() != null)
            audioSource = GetComponent<AudioSource>();

        if (GetComponent<SpriteRenderer>() != null)
            spriteRenderer = GetComponent<SpriteRenderer>();

        unloadScene = SExtras.GetFirstParentScene(gameObject);

        // The save identity comes from BaseGameObejct first and SaveObject second, and falls back
        // to the literal "NULL" when neither is present.
        if (GetComponent<BaseGameObejct>() != null)
            guid = GetComponent<BaseGameObejct>().guid;
        else if (GetComponent<SaveObject>() != null)
            guid = GetComponent<SaveObject>().guid;
        else
            guid = "NULL";

        respawnPosition = transform.position;

        // spriteRenderer is read without a null check; the RequireComponent attribute is what
        // guarantees a SpriteRenderer is present here.
        vanillaColour = spriteRenderer.color;

        vanillaHealth = health;

        if (loadScene)
            ExtraFunctions.RegisterColliderFully(gameObject);

        GameData.Register(this);
        EventManager.RegisterCreature(this);

        DamagableEntitiesManager.Register(this);

        // Runs twice, at 0.05 s and again at 0.5 s, so a creature spawned or loaded with health
        // already at zero is put into its dead state. Tick runs every 0.1 s to drive the respawn
        // countdown.
        Invoke(nameof(AliveCheck), 0.05f);
        Invoke(nameof(AliveCheck), 0.5f);
        InvokeRepeating(nameof(Tick), 0.1f, 0.1f);
    }

    private void OnDisable()
    {
        atPlayer = false;
    }

    protected virtual void OnDestroy()
    {
        DamagableEntitiesManager.Deregister(this);
    }

    public void LoadCheck()
    {
        if (unloadAtDistance)
        {
            if (health > 0)
            {
                // Only living creatures are switched on or off by distance; a dead one keeps its
                // active state so its fade and respawn are not disturbed.
                gameObject.SetActiveSafe(loadThis);
            }
        }
    }

    private void AliveCheck()
    {
        // This is the dead-on-arrival path. It shows the dead pose, makes the sprite transparent
        // at once with no fade, and turns off physics. Without respawn it destroys the object.
        if (health <= 0)
        {
            SetBoolAnim("Damaged", false);
            SetBoolAnim("Dead", true);
            spriteRenderer.color = fadeOutColour;

            if (!respawn) DestroyAfterDeath();

            CollOff();
        }
        else
        {
            attackableCooldown = true;
        }
    }

    private void Tick()
    {
        if (respawn && health <= 0)
        {
            // Adds 0.1 to match the InvokeRepeating interval, so the counter measures seconds,
            // e.g. neededRespawnTime 450 needs 4500 ticks. If Die never set neededRespawnTime, its
            // serialized value is used, so at the default 0 the first tick respawns the creature.
            currentRespawnTime += 0.1f;
            if (currentRespawnTime >= neededRespawnTime)
            {
                Respawn();
            }
        }
    }

    protected virtual void PhysicsUpdate()
    {
        if (!attackRangeIsTrigger && attackables == Attackables.Player)
        {
            // This replaces trigger-based range detection when attackRangeIsTrigger is off: the
            // player counts as in range while within customAttackRange.
            canAttackPlayer = CMath.Overlap(Position, PlayerPos, customAttackRange);
        }
    }

    protected virtual void Update()
    {
        // Speed worked out from the transform's movement this frame, so it also works for
        // creatures moved without the Rigidbody2D.
        primativeVelocity = ((Vector2)transform.position - lastPos) / Time.deltaTime;
        lastPos = transform.position;

        // An attack starts only when the creature is alive, the timer has reached
        // timeBetweenAttack, and no attack is already running. The attacking flag blocks a second
        // attack until ResetAttack clears it.
        if (canAttack && health > 0 && attackTimer >= timeBetweenAttack && attacking == false)
        {
            if (attackables == Attackables.Player)
            {
                if (playerHealth > 0)
                {
                    if (canAttackPlayer) Attack();
                }
            }
            else if (attackables == Attackables.Creature)
            {
                // In creature mode, any tracked target in either list is enough to start an
                // attack.
                if (!activeCreatures1.NullOrEmpty() || !activeCreatures2.NullOrEmpty())
                {
                    Attack();
                }
            }
        }

        // 1 / (1 / Time.deltaTime) works out to Time.deltaTime, so the timer advances in seconds
        // while the creature can attack.
        if (canAttack && health > 0) attackTimer += 1 / (1 / Time.deltaTime);

        // The timer and range flags are cleared while the creature is dead, or while the player is
        // dead and no creature targets remain, so no stale attack fires afterwards.
        if ((GameInfo.playerHealth <= 0 && activeCreatures1.NullOrEmpty() && activeCreatures2.NullOrEmpty()) || health <= 0)
        {
            atPlayer = false;
            canAttackPlayer = false;
            attackTimer = 0;
        }
    }

    protected virtual void Attack()
    {
        attacking = true;

        // With an animation, only the bool is set here. attacking then stays true until GiveDamage
        // and ResetAttack are called by other code.
        if (hasAttackAnim)
            SetBoolAnim(attackBoolName, true);
        else
        {
            // Without an animation, damage lands a third of the way into timeBetweenAttack and the
            // sound plays slightly earlier. With 0.5 s, audio plays at about 0.156 s, the hit
            // lands at about 0.167 s, and the reset comes 0.25 s after that.
            Invoke(nameof(GiveDamage), timeBetweenAttack / 3);
            Invoke(nameof(PlayAttackAudio), timeBetweenAttack / 3.2f);
        }
    }

    private void PlayAttackAudio()
    {
        PlayAudio(ClipType.Attack);
    }

    protected virtual void GiveDamage()
    {
        if (attackables == Attackables.Player)
        {
            // Range and both creatures' health are checked again at the moment of the hit, because
            // the player may have left range or died since Attack started.
            if (attackDamage > 0 && canAttackPlayer && health > 0 && GameInfo.playerHealth > 0) 
                GameInfo.playerScript.TakeDamage(attackDamage, false);
        }
        else if (attackables == Attackables.Creature)
        {
            if (!activeCreatures1.NullOrEmpty())
            {
                foreach (BaseHealth item in activeCreatures1)
                {
                    if (attackDamage > 0 && item != null && item.getHealth() > 0)
                        item.TakeDamage(attackDamage);
                }
            }

            if (!activeCreatures2.NullOrEmpty())
            {
                foreach (Creature item in activeCreatures2)
                {
                    if (attackDamage > 0 && item != null && item.health > 0)
                        item.TakeDamage(attackDamage);
                }
            }
        }

        // The reset is chained only on the no-animation path, which gives the full cycle described
        // in Attack.
        if (!hasAttackAnim)
            Invoke(nameof(ResetAttack), timeBetweenAttack / 2);
    }

    protected virtual void ResetAttack()
    {
        // The timer restarts from zero, so the next attack needs another full timeBetweenAttack.
        attackTimer = 0;
        attacking = false;

        if (hasAttackAnim)
            SetBoolAnim(attackBoolName, false);
    }

    public virtual void TakeDamage(int amount)
    {
        // A dead creature ignores all further damage, so Die can only run once per life.
        if (canTakeDamage && health > 0)
        {
            PlayAudio(ClipType.Damaged);

            attackableCooldown = false;

            // Health can go below zero; every check elsewhere uses health <= 0.
            health -= amount;

            if (hasKnockback)
            {
                allowed = false;

                if (rigidbody2d != null)
                {
                    // The knockback pushes away from the facing direction. With the default (200,
                    // 100), a creature facing right receives (-200, 100).
                    if (facingRight)
                        rigidbody2d.AddForce(new Vector2(knockbackForce.x * -1, knockbackForce.y));

                    else
                        rigidbody2d.AddForce(knockbackForce);
                }
            }

            // The cooldown is reset after 0.4 s only when knockbackTime is 0.4 or less.
            if (knockbackTime <= 0.4f)
                Invoke(nameof(ResetCooldown), 0.4f);

            SetBoolAnim("Damaged", true);
            // Every hit schedules ResetDamaged, but ResetDamaged cancels the pending ones. With
            // hits at 0 s and 0.1 s and knockbackTime 0.2, the damaged state ends at 0.2 s.
            Invoke(nameof(ResetDamaged), knockbackTime);

            if (health <= 0) Die();
        }
    }

    public virtual void TakeDamage(int amount, bool overrideOriginal)
    {
        if (overrideOriginal)
        {
            // canTakeDamage is forced on for this one call and then restored. The health > 0 guard
            // in TakeDamage still applies.
            bool previousCanTakeDamage = canTakeDamage;
            canTakeDamage = true;

            TakeDamage(amount);

            canTakeDamage = previousCanTakeDamage;
        }
        else
        {
            TakeDamage(amount);
        }
    }

    protected virtual void Die()
    {
        // Experience is granted on every death, whatever caused it.
        ExperienceManager.IncreaseExperience(expForKilling);

        // The kill is credited to the player only when the player is inside the trigger range or
        // passes the 10-unit overlap check. It records the equipped weapon's ID, or the default ID
        // when no weapon is equipped, and the last damage type, or 0 when none was recorded.
        if (atPlayer || ExtraFunctions.Overlap(Position, PlayerPos, 10)) {
            GameInfo.playerScript.KillCreature();
            EntitiesManager.RegisterEntityKilled(this, PlayerInventory.EquipedWeaponItem != null ? PlayerInventory.EquipedWeaponItem.Details.NameID : default(ItemNameID), lastDamageType != DamageType.NULL ? lastDamageType : 0);
        }

        SetBoolAnim("Damaged", false);
        SetBoolAnim("Dead", true);
        PlayAudio(ClipType.Death);

        if (dropItemsOnDeath)
        {
            foreach (ItemContainer item in dropItems)
            {
                // Each entry rolls separately, with its chance vector truncated to ints, so one
                // death can drop several entries or none.
                if (item != null && ExtraFunctions.RandomValue((int)item.itemChance.x, (int)item.itemChance.y))
                {
                    ItemDatabase.InstantiateItemPrefab(item.itemId, transform.position, transform.rotation);
                }
            }
        }

        if (dropObjectsOnDeath)
        {
            foreach (PathContainer item in dropObjects)
            {
                if (item != null && ExtraFunctions.RandomValue((int)item.objectChance.x, (int)item.objectChance.y))
                {
                    ExtraFunctions.InstaniateObject(item.objectPath, transform.position, transform.rotation);
                }
            }
        }

        if (respawn)
        {
            currentRespawnTime = 0;
            // For example, with the default (400, 600) the creature comes back somewhere between
            // 400 and 600 seconds after death.
            neededRespawnTime = CRandom.Range(respawnTime.x, respawnTime.y);

            // The corpse waits 10 s, fades out and stays in the scene for Respawn. The coroutine
            // is started only on an active object, because Unity cannot start one on an inactive
            // object.
            if (gameObject.activeInHierarchy) StartCoroutine(Fade(false, false, 10));
        }
        else
        {
            StartCoroutine(Fade(false, true, 10));
        }

        // Physics is turned off after 2.5 s, so a knocked-back corpse can still land first.
        if(disableCollidersOnDeath)
            Invoke(nameof(CollOff), 2.5f);
    }

    public virtual void Respawn()
    {
        allowed = true;
        // Health is restored before PlayAudio runs, because PlayAudio skips non-death clips while
        // health is zero or below.
        health = vanillaHealth;

        transform.position = respawnPosition;

        ResetCooldown();

        // Physics is re-enabled only when the death path could have turned it off.
        if (disableCollidersOnDeath)
            CollidersAndRigidbodyEnabled(true);

        SetBoolAnim("Dead", false);

        if (gameObject.activeInHierarchy) StartCoroutine(Fade(true));
        else
        {
            // An inactive object cannot run the fade coroutine, so the original colour is applied
            // at once.
            spriteRenderer.color = vanillaColour;
        }
        PlayAudio(ClipType.Regular);
    }

    protected IEnumerator Fade(bool fadeIn, bool destroy = true, float waitFor = 10)
    {
        // Only a fade-out waits first; a fade-in starts straight away.
        if (!fadeIn) yield return new WaitForSeconds(waitFor);

        while (!ExtraFunctions.ColoursEqual(spriteRenderer.color, (fadeIn == true) ? vanillaColour:fadeOutColour, 0.01f))
        {
            // A fade-out closes 5% of the remaining gap each frame; for example, alpha 1 drops
            // below 0.01 after about 90 frames. A fade-in uses a step of 1 and finishes in one
            // frame.
            spriteRenderer.color = Color.Lerp(spriteRenderer.color, (fadeIn) ? vanillaColour : fadeOutColour, (fadeIn ? 1 : 0.05f));
            yield return null;
        }
        // The loop stops within the 0.01 tolerance, so the exact target colour is set here.
        spriteRenderer.color = (fadeIn) ? vanillaColour : fadeOutColour;

        if (!fadeIn)
        {
            // Subclasses can override DestroyAfterDeath to replace plain destruction.
            if (destroy) DestroyAfterDeath();
        }
    }

    protected virtual void DestroyAfterDeath()
    {
        Destroy(gameObject);
    }

    //Animation Stuff
    public void SetBoolAnim(string boolName, bool value)
    {
        if (SafeAnimator != null)
        {
            // Calls are skipped while the animator is inactive or disabled, which happens when the
            // GameObject is unloaded.
            if (SafeAnimator.isActiveAndEnabled)
                SafeAnimator.SetBool(boolName, value);
        }
    }

    public void SetTriggerAnim(string triggerName)
    {
        if (SafeAnimator != null)
        {
            if (SafeAnimator.isActiveAndEnabled)
                SafeAnimator.SetTrigger(triggerName);
        }
    }

    public void SetIntAnim(string intName, int value)
    {
        if (SafeAnimator != null)
            SafeAnimator.SetInteger(intName, value);
    }

    protected void SetRigidbodyVelocity(Vector2 newVelocity)
    {
        // Static bodies are skipped. CollOff makes a dead creature's body static, so movement code
        // cannot move a corpse.
        if (rigidbody2d != null && rigidbody2d.bodyType != RigidbodyType2D.Static)
        {
            rigidbody2d.velocity = newVelocity;
        }
    }

    protected void SetRigidbodyVelocity(float x, float y)
    {
        SetRigidbodyVelocity(new Vector2(x, y));
    }

    private void ResetDamaged()
    {
        allowed = true;
        SetBoolAnim("Damaged", false);
        // This cancels every pending ResetDamaged scheduled by earlier hits.
        CancelInvoke(nameof(ResetDamaged));
    }

    private void ResetCooldown()
    {
        attackableCooldown = true;
    }

    protected virtual void FlipWork()
    {
        if(rigidbody2d != null)
        {
            // The 1-unit threshold keeps small velocity changes from flipping the sprite back and
            // forth.
            if (facingRight && rigidbody2d.velocity.x < -1)
            {
                Flip();
            }
            else if (!facingRight && rigidbody2d.velocity.x > 1)
            {
                Flip();
            }
        }
    }

    protected void DropItem(int chance, int chances, int id)
    {
        if (CRandom.Boolean(chance, chances))
        {
            ItemDatabase.InstantiateItemPrefab(id, transform.position, transform.rotation);
        }
    }

    public virtual void Flip()
    {
        // A dead creature keeps the facing it died with.
        if (health <= 0) return;

        facingRight = ExtraFunctions.Flip(gameObject, facingRight);
    }

    private void CollOff()
    {
        CollidersAndRigidbodyEnabled(false);
    }

    protected void CollidersAndRigidbodyEnabled(bool physicsStuffEnabled)
    {
        CollidersEnabled(physicsStuffEnabled);

        if (rigidbody2d != null)
        {
            // Passing false makes the body kinematic and Static; passing true makes it
            // non-kinematic and Dynamic.
            if (rigidbody2d.isKinematic == physicsStuffEnabled) rigidbody2d.isKinematic = !physicsStuffEnabled;
            rigidbody2d.bodyType = physicsStuffEnabled ? RigidbodyType2D.Dynamic : RigidbodyType2D.Static;
        }
    }

    protected void CollidersEnabled(bool collidersEnabled)
    {
        if (colliders != null)
        {
            foreach (Collider2D item in colliders)
            {
                // Triggers are left untouched, so attack-range detection still reports enter and
                // exit while solid colliders are off.
                if (item != null && !item.isTrigger && item.enabled != collidersEnabled)
                    item.enabled = collidersEnabled;
            }
        }
    }

    //Audio Stuff
    protected void ChangeAudioSourceClip(AudioClip clip, bool play)
    {
        if (audioSource != null)
        {
            audioSource.clip = clip;
            if (play==true)
                audioSource.Play();
        }
    }

    public void PlayAudio(ClipType typeToPlay)
    {
        if (audioSource == null) return;

        // Death clips play even at zero health. Every other type returns early once the creature
        // is dead.
        if (typeToPlay == ClipType.Death)
        {
            if (deathClips != null && deathClips.Count > 0)
                audioSource.clip = deathClips.GetRandomItem<AudioClip>();
            else audioSource.clip = null;
        }
        else
        {
            if (health <= 0) return;

            if (typeToPlay == ClipType.Damaged)
            {
                if (damagedClips != null && damagedClips.Count > 0)
                    audioSource.clip = damagedClips.GetRandomItem<AudioClip>();
                else audioSource.clip = null;
            }
            else if (typeToPlay == ClipType.Regular)
            {
                if (regularClips != null && regularClips.Count > 0)
                    audioSource.clip = regularClips.GetRandomItem<AudioClip>();
                else audioSource.clip = null;
            }
            else if (typeToPlay == ClipType.Attack)
            {
                if (attackClips != null && attackClips.Count > 0)
                    audioSource.clip = attackClips.GetRandomItem<AudioClip>();
                else audioSource.clip = null;
            }
        }

        // An empty clip list leaves the clip null, so nothing plays and any earlier clip is not
        // replayed.
        if (audioSource.clip != null && audioSource.isActiveAndEnabled)
            audioSource.Play();
    }

    protected void Walk(GameObject walkAudio)
    {
        // Passing walking false stops the walk animation and the walking audio object without
        // changing the velocity.
        Walk(0, 0, walkAudio, false);
    }

    protected virtual void Walk(float speed, int direction, GameObject walkingAudio, bool walking = true, string walkAnimName = "Walking")
    {
        if (walking && rigidbody2d != null)
        {
            // Only x is driven, keeping gravity's y. For example, speed 3 and direction -1 give an
            // x velocity of -3.
            SetRigidbodyVelocity(new Vector2(speed * direction, rigidbody2d.velocity.y));
        }

        // The audio object is toggled only when its state differs, so a looping walk sound does
        // not restart every frame.
        if (walkingAudio != null && walkingAudio.activeSelf != walking)
        {
            walkingAudio.SetActiveSafe(walking);
        }
        SetBoolAnim(walkAnimName, walking);
    }
    
    protected void Fly(float speed, Vector2 direction)
    {
        // Both axes are set, so direction should be normalised if the speed is to stay constant.
        SetRigidbodyVelocity(new Vector2(speed * direction.x, speed * direction.y));
    }

    protected virtual void OnPlayerEnter()
    {
    }

    protected virtual void OnPlayerExit()
    {

    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        // Player contact counts only in player mode. It sets canAttackPlayer only when the trigger
        // itself defines the attack range.
        if (other.gameObject == GameInfo.player && attackables == Attackables.Player)
        {
            atPlayer = true;

            OnPlayerEnter();

            if (attackRangeIsTrigger)
            {
                canAttackPlayer = true;
            }
        }
        else if (attackables == Attackables.Creature && other.gameObject.GetComponent<BaseHealth>() != null)
        {
            // A BaseHealth target is checked first, so an object that has both components is
            // tracked only in activeCreatures1.
            activeCreatures1.Add(other.gameObject.GetComponent<BaseHealth>());
        }
        else if (attackables == Attackables.Creature && other.gameObject.GetComponent<Creature>() != null)
        {
            Creature creaturec = other.gameObject.GetComponent<Creature>();
            // A Creature is tracked only if it could take damage when it entered the range.
            if (creaturec.canTakeDamage)
                activeCreatures2.Add(creaturec);
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player && attackables == Attackables.Player)
        {
            atPlayer = false;

            OnPlayerExit();

            if (attackRangeIsTrigger)
            {
                canAttackPlayer = false;
            }
        }
        else if (attackables == Attackables.Creature && other.gameObject.GetComponent<BaseHealth>() != null)
        {
            // Exit mirrors the enter checks, so each target is removed from the same list it was
            // added to.
            activeCreatures1.Remove(other.gameObject.GetComponent<BaseHealth>());
        }
        else if (attackables == Attackables.Creature && other.gameObject.GetComponent<Creature>() != null)
        {
            Creature creaturec = other.gameObject.GetComponent<Creature>();
            if (creaturec.canTakeDamage)
                activeCreatures2.Remove(creaturec);
        }

        if (other.gameObject.GetComponent<PorkiesAttack>() != null)
        {
            // Any object leaving the trigger that carries a PorkiesAttack component clears
            // activePorky.
            activePorky = null;
        }
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public EntityNameID GetEntityNameID()
    {
        return entityNameID;
    }

    public bool IsCombustible()
    {
        return canCatchOnFire;
    }

    public float GetCurrentHealth()
    {
        return health;
    }

    public float GetMaxHealth()
    {
        // This returns the starting health captured in Awake, not the current health field.
        return maxHealth;
    }

    protected DamageType lastDamageType = DamageType.NULL; 

    public virtual void TakeDamage(float value, DamageType type)
    {
        // The type is stored for Die's kill registration. The float is truncated, so 7.9 deals 7
        // damage.
        lastDamageType = type;
        TakeDamage((int)value);
    }
}

/*
 * Runs a flying boss that stays hidden until the linked hive has been collected three times while
 * the player stands inside the scene sprite's bounds, and that fights until the player leaves
 * those bounds or it dies. A repeating spawn check turns it on, restarts its health, starts three
 * self-restarting coroutines (dive, hive drop, bee spit) and swaps in the boss music and health
 * bar; leaving the bounds reverses that. Physics steps steer toward a point offset from the player
 * by flyModifiers, which RandomStuff keeps above the player and Dive pulls far below. The diving
 * flag is read by all three coroutines and is cleared only by landing or by being hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyEntities;

public class QueenBee : Creature
{
    /// <summary>
    /// Min and max for the flySpeed roll in RandomStuff; flySpeed is used as a lerp rate, not as a
    /// velocity.
    /// </summary>
    public Vector2 randomFlySpeed = new Vector2(3, 5);
    public float flySpeed = 4;
    
    /// <summary>
    /// Steering target: the player position shifted by flyModifiers, e.g. player (10, 0) with
    /// modifiers (2, 12) gives (12, 12), a point above and to the right.
    /// </summary>
    public Vector2 playerModifiedPosition => new Vector2(PlayerPos.x + flyModifiers.x, PlayerPos.y + flyModifiers.y);
    public SpriteRenderer scene;
    public GameObject mouth;
    public GiveItemNew beeHive;
    [SerializeField] protected Transform beehiveTransform;
    [SerializeField, Space(6)] protected GameObject miniBeehivePrefab;
    private AudioSource mouthAudio;

    public AudioClip bossMusic;
    public AudioClip sceneMusic;
    public List<GameObject> dropOnDeathObjects = new List<GameObject>();
    
    public Collider2D bodyColl;

    public Vector2 flyModifiers;
    public Vector2 direction;
    public bool debugMode;
    private bool diving;

    protected override void Awake()
    {
        base.Awake();
        bodyColl = GetComponent<Collider2D>();
        mouthAudio = mouth.GetComponent<AudioSource>();

        // Hover offset and speed are rerolled on a timer whose start delay and period are each
        // rolled once here, between 2 and 3 seconds.
        InvokeRepeating(nameof(RandomStuff), CRandom.Range(2f, 3f), CRandom.Range(2f, 3f));
        InvokeRepeating(nameof(SpawnCheck), 0.6f, 0.1f);
        gameObject.SetActiveSafe(false);
    }

    private void SpawnCheck()
    {
        // Three hive collections bring the boss in; the count is reset so the next spawn needs
        // three more.
        if (beeHive.timesCollected >= 3 && !despawn)
        {
            gameObject.SetActiveSafe(true);
            beeHive.timesCollected = 0;
            
            // Calls the base Respawn directly; the override would only repeat the activation done
            // above.
            base.Respawn();
            StartCoroutine(Dive());
            StartCoroutine(DropHive());
            StartCoroutine(SpitBees());

            AudioHandler.instance.ChangeAudio(bossMusic);
            StaticDisplay.SetBossHealthBar((float)health, maxHealth);
        }

        // Leaving the scene bounds while showing stops the attacks, restores scene music only if
        // the boss track is still playing, and hides the bar and the boss.
        if (despawn && gameObject.activeInHierarchy && GameInfo.started)
        {
            StopCoroutine(Dive());
            StopCoroutine(DropHive());
            StopCoroutine(SpitBees());
            
            if (AudioHandler.instance.musicTrack.clip == bossMusic)
            {
                AudioHandler.instance.ChangeAudio(sceneMusic);
            }
            
            StaticDisplay.SetBossHealthBar();
            gameObject.SetActiveSafe(false);
        }
    }

    /// <summary>
    /// Waits 5 to 12 seconds and drops a mini hive only while airborne, not spitting, active, alive
    /// and not diving, then starts a fresh copy of itself so drops repeat for as long as it runs.
    /// </summary>
    protected IEnumerator DropHive()
    {
        yield return new WaitForSeconds(CRandom.Range(5f, 12f));
        
        if (!grounded && !SafeAnimator.GetBool("Spitting") && gameObject.activeInHierarchy && health > 0 && !diving)
        {
            // The mini hive is handed beehiveTransform, the same point that spat bees get as their
            // home.
            Instantiate(miniBeehivePrefab, transform.position, Quaternion.identity).GetComponent<MiniBeehive>().Initialize(beehiveTransform);
        }
        
        StartCoroutine(DropHive());
    }
    
    
    /// <summary>
    /// After 20 to 30 seconds sets diving and, every frame until it is cleared, forces a lerp rate
    /// of 35 and a target 20 units below the player. DivingFalse ends it, 0.2 s after a hit or 4 s
    /// after touching the ground; RandomStuff then restores a hover offset above the player before
    /// the next wait.
    /// </summary>
    private IEnumerator Dive()
    {
        yield return new WaitForSeconds(CRandom.Range(20f, 30f));
        
        diving = true;
        while (diving)
        {
            flySpeed = 35;
            flyModifiers.y = -20;
            yield return null;
        }

        RandomStuff();
        
        StartCoroutine(Dive());
    }

    
    
    /// <summary>
    /// Every 10 to 13 seconds starts the spit animation when airborne and not diving; it
    /// reschedules only while active and alive. The bees themselves come from Spit.
    /// </summary>
    private IEnumerator SpitBees()
    {
        yield return new WaitForSeconds(CRandom.Range(10, 13));
        
        if (!grounded && !diving)
        {
            SpitAnim(1);
        }
        
        if (gameObject.activeSelf && health > 0)
        {
            StartCoroutine(SpitBees());
        }
    }

    /// <summary>
    /// True while the body collider touches anything on the Locations layer; false when no collider
    /// was found.
    /// </summary>
    public bool grounded
    {
        get
        {
            if (bodyColl == null)
            {
                return false;
            }
            return bodyColl.IsTouchingLayers(LayerMask.GetMask("Locations"));
        }
    }

    /// <summary>
    /// True when the collider or the scene sprite is missing, or when the player's position lies
    /// outside the scene sprite's bounds.
    /// </summary>
    public bool despawn
    {
        get
        {
            if (bodyColl == null || scene == null)
            {
                return true;
            }
            return !scene.bounds.Contains(GameInfo.playerPos);
        }
    }


    private void FixedUpdate()
    {
        SetBoolAnim("Grounded", grounded);

        // The last clause equals not (grounded and diving): every case but a landed dive steers,
        // and that one falls to the braking branch. The lerp closes a share of the gap each step,
        // e.g. deltaTime 0.02 with flySpeed 4 moves 8% toward direction*5, and with 35 during a
        // dive 70%.
        if (allowed && health > 0 && !despawn && ((!grounded && diving) || (grounded && !diving) || (!grounded && !diving)))
        {
            direction = ExtraFunctions.FindDirectionVector(Position, playerModifiedPosition);

            rigidbody2d.velocity = Vector2.Lerp(rigidbody2d.velocity, new Vector2(direction.x * 5, direction.y * 5), Time.deltaTime * flySpeed);

            FlipWork();
        }
        else
        {
            // Brakes toward zero and, while alive, still turns to face the player.
            rigidbody2d.velocity = Vector2.Lerp(rigidbody2d.velocity, new Vector2(0, 0), Time.deltaTime * flySpeed);

            if (health > 0)
            {
                if (facingRight && PlayerPos.x < Position.x)
                {
                    Flip();
                }
                else if (!facingRight && PlayerPos.x > Position.x)
                {
                    Flip();
                }
            }
        }

        if (diving && SafeAnimator.GetBool("Spitting"))
        {
            SetBoolAnim("Spitting", false);
        }
        
        // Landing schedules DivingFalse 4 seconds out, only one pending at a time thanks to
        // IsInvoking.
        if (grounded && !IsInvoking(nameof(DivingFalse)))
        {
            Invoke(nameof(DivingFalse), 4);
        }
    }


    /// <summary>
    /// Spits one to three bees of entity 1, plus one or two of entity 2 at half health or less,
    /// each homed on beehiveTransform with triple chase range.
    /// </summary>
    public void Spit()
    {
        for (int i = 0; i < CRandom.Range(1, 4); i++)
        {
            Bee baby = EntityDatabase.InstantiateEntityPrefab(1, mouth.transform.position)?.GetComponent<Bee>();
            baby.SetVanillaPosition(beehiveTransform.position);
            baby.chasePlayerRange = baby.chasePlayerRange * 3;
        }
        
        if (healthPercent <= 50)
        {
            for (int i = 0; i < CRandom.Range(1, 3); i++)
            {
                Bee baby = EntityDatabase.InstantiateEntityPrefab(2, mouth.transform.position)?.GetComponent<Bee>();
                baby.SetVanillaPosition(beehiveTransform.position);
                baby.chasePlayerRange = baby.chasePlayerRange * 3;
            }
        }
    }

    public void SpitAnim(int spitting)
    {
        SetBoolAnim("Spitting", spitting.ToBool());
    }

    public override void TakeDamage(int amount)
    {
        // The bar shows the health after the hit before base.TakeDamage applies it; a hit also
        // ends a dive 0.2 s later.
        StaticDisplay.SetBossHealthBar(health - amount, maxHealth);
        
        base.TakeDamage(amount);
        
        Invoke(nameof(DivingFalse), 0.2f);
    }

    void DivingFalse()
    {
        diving = false;
    }

    protected override void Attack()
    {
        if (grounded)
        {
            base.Attack();
        }
    }

    protected override void FlipWork()
    {
        // Flips only when CMath.Diff puts the steering target more than 0.5 away horizontally, so
        // small offsets don't turn it.
        if (CMath.Diff(Position, playerModifiedPosition).x > 0.5f)
        {
            base.FlipWork();
        }
    }

    public override void Respawn()
    {
        gameObject.SetActive(true);
        base.Respawn();
    }

    protected override void Die()
    {
        StartCoroutine(DieWork());
    }

    /// <summary>
    /// Position is saved first so that drops land where it died; the sprite is hidden while drops
    /// spawn 0.008 s apart (null entries are skipped with no wait), then the object is deactivated,
    /// the sprite re-enabled, and only then does base.Die run.
    /// </summary>
    private IEnumerator DieWork()
    {
        var pos = Position;
        
        StatsAndAchievements.getInstance.defeatedQueenBee = true;
        
        StopCoroutine(Dive());
        StopCoroutine(DropHive());
        StopCoroutine(SpitBees());

        spriteRenderer.enabled = false;
        
        if (AudioHandler.instance.musicTrack.clip == bossMusic)
        {
            AudioHandler.instance.ChangeAudio(sceneMusic);
        }
        
        StaticDisplay.SetBossHealthBar();
        
        foreach (var dropObject in dropOnDeathObjects)
        {
            if (dropObject != null)
            {
                Extras.InstantiateObject(dropObject, pos);
                yield return new WaitForSeconds(0.008f);
            }
        }
        
        gameObject.SetActiveSafe(false);
        spriteRenderer.enabled = true;
        base.Die();
    }

    /// <summary>
    /// Empty override: the base post-death step does nothing for this boss.
    /// </summary>
    protected override void DestroyAfterDeath()
    {
    }

    void RandomStuff()
    {
        // Hovers 11 to 13 units above the player; the x offset is built by CRandom.Float from a
        // left range of -4 to -1 and a right range of 1 to 4.
        flyModifiers.y = CRandom.Range(11f, 13f);
        flyModifiers.x = CRandom.Float(CRandom.Range(-4f, -1f), CRandom.Range(1f, 4), 1, 2);

        flySpeed = CRandom.Range(randomFlySpeed);
    }
}

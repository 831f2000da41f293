/*
 * Runs a ground boss that sleeps until the player is near and the Rockzin state is Angry, then
 * walks within a fixed local x range, spits rocks and takes reduced damage. Health percent drives
 * two phases: above 25% it wanders, spits and uses the big colliders; at 25% or below it chases
 * the player faster, stops spitting, uses the small colliders and may attack. Crossing 50% sets
 * off a shake and crack smoke, and crossing 25% a transform; while shaking or spitting it ignores
 * damage. Update keeps checkpoints, gates and animator in step with the fight every frame, and a
 * player respawn during the fight resets it.
 */
using UnityEngine;
using VelsaVel.EasyAudio;

public class Rokzer : Creature
{
    /// <summary>
    /// Set in Awake; the static Activate and defeated go through it.
    /// </summary>
    public static Rokzer instance;
    
    [SerializeField] private AudioSource stepAudio;
    public AudioSource walkAudio;
    [SerializeField] private AudioClip shakeClip;
    [SerializeField] private AudioClip transformClip;
    [SerializeField] private AudioClip spitClip;

    /// <summary>
    /// Allowed local x range: x is the left limit and y the right limit.
    /// </summary>
    public Vector2 bounds;
    public GameObject mouth;
    public GameObject smoke;
    public GameObject smokeDamage;
    public GameObject bigColliders;
    public GameObject smallColliders;
    public GameObject villageCheckpoint;
    public GameObject bossCheckpoint;
    public Animator gate1;
    public Animator gate2;

    public float walkSpeed = 4;
    public Vector2 spitForce = new Vector2(6, 4);

    public AudioClip villageMusic;
    public AudioClip bossMusic;

    public bool fightAllowed;
    [SerializeField] private bool walk;
    [SerializeField] private bool shake;
    [SerializeField] private bool spitting;
    [SerializeField] private int direction;

    [SerializeField] private float clipsVolume = 0.6f;

    /// <summary>
    /// Counts as defeated when no instance exists, as well as at zero health.
    /// </summary>
    public static bool defeated => instance == null || (instance != null && instance.health <= 0);
    private bool IsFightActive => fightAllowed && health > 0;

    protected override void Awake()
    {
        instance = this;
        
        base.Awake();
        
        // Polls once per second for the wake-up conditions.
        InvokeRepeating(nameof(ActivateCheck), 1, 1);
        
        InvokeRepeating(nameof(RandomStuff), CRandom.Range(3f, 5f), CRandom.Range(3f, 5f));
        InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
        // Starts the self-rescheduling Spit loop.
        Invoke(nameof(Spit), CRandom.Range(3f, 7f));
        
        // Added here and removed in OnDestroy so that the static event does not keep calling a
        // destroyed boss.
        Player.onPlayerRespawn += OnPlayerRespawn;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Player.onPlayerRespawn -= OnPlayerRespawn;
    }

    private void OnPlayerRespawn()
    {
        if (IsFightActive)
        {
            ResetFight();
        }
    }

    private void ResetFight()
    {
        // Puts health, position and animator back but leaves fightAllowed set, so the fight stays
        // active.
        health = StartingHealth;
        transform.localPosition = new Vector2(-2.237f, -2.017f);
        SetBoolAnim("Dead", false);
        SetTriggerAnim("Reset");
        
        StaticDisplay.SetBossHealthBar(health, StartingHealth);
    }

    void ActivateCheck()
    {
        // Wakes only when Rockzin's player state is Angry, the boss is alive and still asleep, and
        // the CMath.Overlap test with range 20 passes between boss and player.
        if (Rockzin.playerState == State.Angry 
            && health > 0 
            && !fightAllowed && CMath.Overlap(Position, PlayerPos, 20))
        {
            Activate();
        }
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
    }

    public static void Activate()
    {
        if (instance != null)
        {
            instance.ActivateBoss();
        }
    }
    
    public void ActivateBoss()
    {
        StaticDisplay.SetBossHealthBar(health, maxHealth);
        AudioHandler.instance.ChangeAudio(bossMusic);
        fightAllowed = true;
    }

    /// <summary>
    /// Strict test against bounds; inCloseBounds widens it by 1.5 on each side, e.g. bounds (-10,
    /// 10) accept x from -11.5 to 11.5.
    /// </summary>
    bool inBounds => localPosition.x > bounds.x && localPosition.x < bounds.y;
    bool inCloseBounds => localPosition.x + 1.5f > bounds.x && localPosition.x - 1.5f < bounds.y;

    /// <summary>
    /// Points back inward near an edge: with bounds (-10, 10), x = -8 gives 1, x = 8 gives -1 and x
    /// = 0 gives 0. FixedUpdate uses it only once inBounds fails.
    /// </summary>
    int boundsDirection
    {
        get
        {
            if (localPosition.x < bounds.x + 3)
            {
                return 1;
            }

            if (localPosition.x > bounds.y - 3)
            {
                return -1;
            }
            
            return 0;
        }
    } 

    /// <summary>
    /// Truncated integer percent, so the &gt; 25 and &lt; 26 checks split the phases exactly at 25;
    /// e.g. 51 of 200 is 25.5, truncated to 25, which is the second phase.
    /// </summary>
    int healthPercent => (int)(((float)health / (float)StartingHealth) * 100);

    private void FixedUpdate()
    {
        if (!inBounds)
        {
            // Outside the range the walk direction is forced back toward the inside.
            direction = boundsDirection;
        }

        if (allowed && health > 0 && fightAllowed && !shake && !spitting)
        {
            // First phase: walks only when the walk flag is up and it is not attacking; otherwise
            // the last branch calls Walk with its fourth argument false.
            if (!attacking && healthPercent > 25 && walk)
            {
                Walk(walkSpeed, direction, null, true, "Walking");
            }
            else if (healthPercent < 26)
            {
                // Second phase: 3 faster, and heads for the player only while within the widened
                // range, so the bounds push wins near the edges.
                if (inCloseBounds)
                {
                    direction = ExtraFunctions.FindDirection(Position, PlayerPos);
                }
                
                Walk(walkSpeed + 3, direction, walkAudio.gameObject, true, "Walking");
            }
            else
            {
                Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
            }

            FlipWork();
        }
        else
        {
            // Reached while asleep, dead, shaking or spitting.
            Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
        }
    }

    protected override void Update()
    {
        base.Update();

        if (fightAllowed)
        {
            bossCheckpoint.SetActiveSafe(true);
            villageCheckpoint.SetActiveSafe(false);
        }
        else
        {
            bossCheckpoint.SetActiveSafe(false);
            villageCheckpoint.SetActiveSafe(true);
        }
        
        // Gates are open while the boss sleeps; once every Lumberjack quest is complete they stay
        // shut regardless.
        if (!Lumberjack.AreAllQuestsComplete)
        {
            gate1.SetBool("Open", !fightAllowed);
            gate2.SetBool("Open", !fightAllowed);
        }
        else
        {
            gate1.SetBool("Open", false);
            gate2.SetBool("Open", false);
        }
        
        // Attacks and the small collider set belong to the second phase only.
        canAttack = healthPercent < 26;
        
        bigColliders.SetActiveSafe(healthPercent > 25);
        smallColliders.SetActiveSafe(healthPercent < 26);
        
        SetBoolAnim("Sleeping", !fightAllowed);
        SetIntAnim("Health", healthPercent);
    }

    public override void TakeDamage(int amount)
    {
        // Flat armour: 10 off every hit, 16 off in the second phase, floored at zero; e.g. 25
        // becomes 15, or 9 in phase two, and 8 becomes 0. The reduced amount is then dropped
        // entirely while asleep, shaking or spitting.
        amount -= 10;

        if (healthPercent < 26)
        {
            amount -= 6;
        }

        amount = Mathf.Max(amount, 0);

        if (!fightAllowed || shake || spitting)
        {
            return;
        }
        
        // Transform fires on the hit that takes the percent below 26, judged on the reduced
        // amount. One big hit can cross both thresholds: from 60 of 100, a reduced 40 lands at 20,
        // so this block clears shake and the next one sets it again.
        if (healthPercent > 25 && (((float)health - (float)amount) / (float)StartingHealth * 100f) < 26)
        {
            EasyAudioCore.PlayClip(transformClip, clipsVolume);
            Crack();
            SafeAnimator.SetTrigger("Transform");
            shake = false;
            spitting = false;
        }

        if (healthPercent > 50 && ((((float)health - (float)amount) / (float)StartingHealth) * 100f) < 51)
        {
            EasyAudioCore.PlayClip(shakeClip, clipsVolume);
            SetBoolAnim("Shaking", true);
            Invoke(nameof(Crack), 1);
            // Shaking ends 0.1 to 0.2 s before the length of audioSource's current clip; Crack
            // runs one second in.
            Invoke(nameof(StopShaking), (float)audioSource.clip.length - CRandom.Range(0.1f, 0.2f));

            shake = true;
        }

        StaticDisplay.SetBossHealthBar(health - amount, maxHealth);
        
        base.TakeDamage(amount);
    }

    protected override void Die()
    {
        AudioHandler.instance.ChangeAudio(villageMusic);
        StaticDisplay.SetBossHealthBar();
        
        fightAllowed = false;

        // The achievement is flagged 1.5 s after death.
        Invoke(nameof(UnlockAchievement), 1.5f);
        
        base.Die();
    }

    void UnlockAchievement()
    {
        StatsAndAchievements.getInstance.killedRockzinBoss = true;
    }

    /// <summary>
    /// Spit loop: in the second phase or while asleep it only retries every 3 s. Otherwise it marks
    /// spitting (which blocks damage and walking), deals 15 to the player if atPlayer, turns to
    /// face them, starts the Attacking animation and reschedules itself 2 to 5 s later;
    /// StopSpitting clears the flag.
    /// </summary>
    void Spit()
    {
        if (healthPercent < 26)
        {
            spitting = false;
            Invoke(nameof(Spit), 3);
            return;
        }
        
        if (!fightAllowed)
        {
            Invoke(nameof(Spit), 3);
            return;
        }

        spitting = true;
        
        if (atPlayer)
        {
            GameInfo.playerScript.TakeDamage(15, false);
        }

        if (PlayerPos.x > Position.x && !facingRight)
        {
            Flip();
        }
        else if (PlayerPos.x < Position.x && facingRight)
        {
            Flip();
        }
        SetBoolAnim("Attacking", true);

        Invoke(nameof(Spit), CRandom.Range(2f, 5f));
    }

    void SpitAudio()
    {
        EasyAudioCore.PlayClip(spitClip, clipsVolume);
    }
    
    /// <summary>
    /// Fires a rock prefab from the mouth with an impulse of 8 to 14 horizontally in the facing
    /// direction and 3 to 6 upward: spitForce plus the random parts.
    /// </summary>
    void SpitRock()
    {
        var rock = ExtraFunctions.InstaniateObject("Prefabs/Rock/Rock", mouth.transform.position, Quaternion.identity);

        int dir = 1;
        
        if (!facingRight)
        {
            dir = -1;
        }
        rock.GetComponent<Rigidbody2D>().AddForce(new Vector2((spitForce.x + CRandom.Range(2f, 8f)) * dir, spitForce.y + CRandom.Range(-1f, 2f)), ForceMode2D.Impulse);
    }

    /// <summary>
    /// Smoke is turned off and then on, so an effect that is already active is enabled again; the
    /// damage smoke is on from 1 s to 2 s, and the smoke itself goes off at 8 s.
    /// </summary>
    void Crack()
    {
        smokeDamage.SetActiveSafe(false);
        smoke.SetActiveSafe(false);
        smoke.SetActiveSafe(true);
        Invoke(nameof(ResetCrack), 8);
        Invoke(nameof(ResetCrackDamage), 2);
        Invoke(nameof(SetCrackDamage), 1);
    }

    void SetCrackDamage()
    {
        smokeDamage.SetActiveSafe(true);
    }
    
    void ResetCrackDamage()
    {
        smokeDamage.SetActiveSafe(false);
    }

    void ResetCrack()
    {
        smoke.SetActiveSafe(false);
    }

    void StopSpitting()
    {
        SetBoolAnim("Attacking", false);
        spitting = false;
    }

    void Step()
    {
        stepAudio.Play();
    }
    
    void StopShaking()
    {
        SetBoolAnim("Shaking", false);
        shake = false;
    }

    /// <summary>
    /// No attacks while asleep.
    /// </summary>
    protected override void Attack()
    {
        if (!fightAllowed)
        {
            return;
        }
        
        base.Attack();
    }

    /// <summary>
    /// Rerolls the walk flag and, only inside the widened range, a random direction; outside it the
    /// bounds push in FixedUpdate stays in control.
    /// </summary>
    void RandomStuff()
    {
        walk = CRandom.Boolean(3, 4);
        if (inCloseBounds)
        {
            direction = CRandom.Direction;
        }
    }
}

/*
 * Drives a monkey enemy in three variants chosen by the spearMonkey and dartMonkey flags. A spear
 * monkey chases and strikes in melee, a dart monkey approaches but backs off when close and spawns
 * a dart prefab, and a monkey with neither flag runs from the player once provoked and never
 * attacks. Awake starts three self-repeating timers: PhysicsCheck refreshes the range flags every
 * 0.2 s, GetCords picks a direction of -1, 0 or 1 every 0.25 s, and RandomStuff decides about
 * wandering and plays idle sound every 3 to 7 s. FixedUpdate reads those flags to walk or sprint,
 * turn and start the Attacking animation. MonkeyNEWHealth writes attackAllowed, attackCooldown,
 * canWalk and Allowed on this component.
 */
using UnityEngine;

public class MonkeyNEWController : BaseController
{
    MonkeyNEWHealth health;
    Animator anim;
    Rigidbody2D rigidbody2d;

    /// <summary>
    /// Patrol limits in the parent's local space, with x the left edge and y the right edge;
    /// GetCords turns the monkey back when its cached local x passes either one.
    /// </summary>
    public Vector2 bounds;
    public LayerMask playerLayer;

    public bool Knockback;
    public int attackDamage = 12;
    /// <summary>
    /// Base range passed to ExtraFunctions.Overlap, which dart monkeys scale: the default 8 gives
    /// them 16 to start following, 12 to be in attack range and about 2.67 to count as too close.
    /// </summary>
    public float followRange = 8f;
    public float walkSpeed = 5f;
    public float chaseSpeed = 8f;
    public bool canWalk = true;
    public bool facingRight = true;
    public bool Allowed = true;
    /// <summary>
    /// True when a new attack may start; AttackAllowed(0) clears it during an attack, and
    /// FixedUpdate sets it again once the animator's Attacking bool is off.
    /// </summary>
    public bool attackCooldown = true;
    /// <summary>
    /// Set by MonkeyNEWHealth when a monkey it tracks takes damage; until then the monkey never
    /// attacks and never reacts to the player.
    /// </summary>
    public bool attackAllowed;

    /// <summary>
    /// Player world x range, min then max, inside which GetCords steers by the player; outside it,
    /// only the patrol limits change the direction.
    /// </summary>
    Vector2 chaseBounds = new Vector2(1617.65f, 2070.87f);

    /// <summary>
    /// Sign of horizontal movement (-1, 0 or 1), written by GetCords and RandomStuff and multiplied
    /// into walkSpeed and chaseSpeed.
    /// </summary>
    int direction;
    bool followPlayer;
    bool inRange;
    bool walk;
    bool closeToPlayer;
    private Vector2 pos;
    private AudioSource audioSource;
    public AudioClip[] idleAudio;

    public AudioClip[] attackSpearAudio;
    public AudioClip[] attackdartAudio;
    public AudioSource walkAudioSource;
    public AudioSource sprintAudioSource;
    public AudioSource attackAudioSource;

    public bool spearMonkey;
    public bool dartMonkey;

    protected override void Awake()
    {
        base.Awake();
        health = GetComponent<MonkeyNEWHealth>();
        anim = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        // Both self-scheduling loops start here before PhysicsCheck has run once, so their first
        // pass sees followPlayer false and pos at zero.
        GetCords();
        RandomStuff();
        InvokeRepeating("PhysicsCheck", 0f, .2f);
    }

    void OnEnable()
    {
        AnimCheck();
    }

    /// <summary>
    /// Pushes the variant into the animator; if both flags are set only SpearMonkey is turned on,
    /// and with neither flag both bools are off.
    /// </summary>
    void AnimCheck()
    {
        if(spearMonkey)
        {
            anim.SetBool("SpearMonkey", true);
            anim.SetBool("DartMonkey", false);
            return;
        }
        if(dartMonkey)
        {
            anim.SetBool("DartMonkey", true);
            anim.SetBool("SpearMonkey",false);
            return;
        }
        anim.SetBool("DartMonkey",false);
        anim.SetBool("SpearMonkey", false);
    }

    void PhysicsCheck()
    {
        // Local position is cached here for GetCords and RandomStuff, which compare it against
        // bounds between samples.
        pos = transform.localPosition;
        
        // Spear and plain monkeys follow within followRange, and dart monkeys from twice as far.
        if(spearMonkey || (!dartMonkey && !spearMonkey))
        {
            followPlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, followRange);
        }
        else if(dartMonkey)
        {
            followPlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, followRange*2);
        }
        // Only dart monkeys measure inRange here; spear monkeys get it from their trigger, and
        // plain monkeys never set it.
        if (dartMonkey)
        {
            inRange = ExtraFunctions.Overlap(transform.position,GameInfo.player.transform.position, followRange*1.5f);
            closeToPlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, (followRange/3));
        }
    }

    void FixedUpdate()
    {
        if(!GameInfo.playerAlive)
        {
            inRange = false;
        }

        // Knockback is consumed once: Allowed stays off for knockTime, pausing walking, turning
        // and attacks until ResetK runs.
        if (Knockback)
        {
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
        }

        Walk();

        // Turning to match direction happens only while the monkey may act, is alive and is not
        // mid-attack.
        if (Allowed && health.currentHealth > 0 && attackCooldown)
        {
            if(!dartMonkey || closeToPlayer)
            {
                if(facingRight && direction < 0)
                {
                    Flip();
                }
                else if(!facingRight && direction > 0)
                {
                    Flip();
                }
            }
            else if(dartMonkey && !closeToPlayer)
            {
                if (facingRight && direction < 0)
                {
                    Flip();
                }
                else if (!facingRight && direction > 0)
                {
                    Flip();
                }
            }
        }

        // As soon as the attack animation is off, the next fixed step allows a new attack.
        if(anim.GetBool("Attacking")==false)
        {
            attackCooldown = true;
        }

        // Plain monkeys match neither branch and never attack; dart monkeys turn toward the player
        // first, since they may be facing away while backing off.
        if (attackCooldown && inRange && GameInfo.playerScript.health > 0 && health.currentHealth > 0 && Allowed && attackAllowed)
        {
            if(dartMonkey)
            {
                FacePlayer();
                anim.SetBool("Damaged", false);
                anim.SetBool("Attacking", true);
            }
            else if(spearMonkey == true)
            {
                anim.SetBool("Damaged", false);
                anim.SetBool("Attacking", true);
            }
        }
    }

    void FacePlayer()
    {
        Vector2 pos = transform.position;
        Vector2 ply = GameInfo.player.transform.position;
        // Only the x coordinates are compared; an equal x leaves the facing unchanged.
        if(pos.x > ply.x && facingRight)
        {
            Flip();
        }
        else if(pos.x < ply.x && !facingRight)
        {
            Flip();
        }
    }

    public override void ApplyKnockback()
    {
        Knockback = true;
    }

    void ResetK()
    {
        Allowed = true;
    }

    void Attack()
    {
        if (spearMonkey == true)
        {
            // Damage lands only if the player is still inside the trigger when this runs.
            if (inRange)
            {
                GameInfo.playerScript.TakeDamage(attackDamage);
                return;
            }
        }
        else if(dartMonkey == true)
        {
            // The dart spawns 0.5 units up and 0.5 units toward -x when localScale.x is positive,
            // or toward +x when it is negative; a monkey at (10, 2) with positive scale spawns it
            // at (9.5, 2.5).
            float scale = transform.position.x;
            if(transform.localScale.x > 0)
            {
                scale = scale - 0.5f;
            }
            else if(transform.localScale.x < 0)
            {
                scale = scale + 0.5f;
            }
            Vector2 monkeyscale = new Vector2(scale, transform.position.y+.5f);
            Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Dart"), monkeyscale, Quaternion.identity);
        }
    }

    void GetCords()
    {
        // Branch order sets the priorities: spear monkeys run at a followed player, plain monkeys
        // run from it, and dart monkeys back off when too close and otherwise approach. A provoked
        // spear or dart monkey that is out of follow range still heads toward the player. Any
        // other monkey keeps its direction unless it is past a patrol limit.
        Vector2 plyPos = GameInfo.player.transform.position;

        if (plyPos.x > chaseBounds.x && plyPos.x < chaseBounds.y)
        {
            if (followPlayer && attackAllowed && spearMonkey)
            {
                direction = Move(GameInfo.player);
            }
            else if(followPlayer && attackAllowed && (!spearMonkey) && (!dartMonkey))
            {
                direction = Move(GameInfo.player) * -1;
            }
            else if (followPlayer && attackAllowed && dartMonkey && closeToPlayer)
            {
                direction = Move(GameInfo.player) * -1;
            }
            else if(followPlayer && attackAllowed && dartMonkey)
            {
                direction = Move(GameInfo.player);
            }
            else if((attackAllowed && dartMonkey)||(attackAllowed && spearMonkey))
            {
                direction = Move(GameInfo.player);
            }
            else if (followPlayer && attackAllowed && (!dartMonkey) && (!spearMonkey))
            {
                direction = Move(GameInfo.player)*-1;
            }
            else if (pos.x > bounds.y)
            {
                direction = -1;
            }
            else if (pos.x < bounds.x)
            {
                direction = 1;
            }
        }
        else
        {
            if (pos.x > bounds.y)
            {
                direction = -1;
            }
            else if (pos.x < bounds.x)
            {
                direction = 1;
            }
        }
        // Reschedules itself, which gives the 0.25 s steering period.
        Invoke("GetCords", 0.25f);
    }

    public void Walk()
    {
        // Moves when an unprovoked monkey may wander (walk and canWalk) or a provoked monkey is
        // following; both cases need the monkey alive, free of knockback and not mid-attack.
        if ((health.currentHealth > 0 && Allowed && walk && attackCooldown && canWalk) || (health.currentHealth > 0 && Allowed && attackAllowed && followPlayer && attackCooldown))
        {
            // Walking pace is used while wandering or once the player is dead; otherwise the chase
            // branches below sprint at chaseSpeed.
            if (!attackAllowed || !followPlayer || GameInfo.playerScript.health <= 0)
            {
                rigidbody2d.velocity = new Vector2(walkSpeed * direction, rigidbody2d.velocity.y);
                anim.SetBool("Walking", true);
                anim.SetBool("Attacking", false);
                anim.SetBool("Sprinting", false);
                walkAudioSource.enabled = true;
                sprintAudioSource.enabled = false;
            }
            else if(attackAllowed && followPlayer && GameInfo.playerScript.health > 0)
            {
                if(spearMonkey == true)
                {
                    rigidbody2d.velocity = new Vector2(chaseSpeed * direction, rigidbody2d.velocity.y);
                    anim.SetBool("Walking", false);
                    anim.SetBool("Attacking", false);
                    anim.SetBool("Sprinting", true);
                    walkAudioSource.enabled = false;
                    sprintAudioSource.enabled = true;
                }
                else if(dartMonkey==true && (inRange == false || closeToPlayer == true))
                {
                    rigidbody2d.velocity = new Vector2(chaseSpeed * direction, rigidbody2d.velocity.y);
                    anim.SetBool("Walking", false);
                    anim.SetBool("Attacking", false);
                    anim.SetBool("Sprinting", true);
                    walkAudioSource.enabled = false;
                    sprintAudioSource.enabled = true;
                }
                else if(dartMonkey == false && spearMonkey == false)
                {
                    rigidbody2d.velocity = new Vector2(chaseSpeed * direction, rigidbody2d.velocity.y);
                    anim.SetBool("Walking", false);
                    anim.SetBool("Attacking", false);
                    anim.SetBool("Sprinting", true);
                    walkAudioSource.enabled = false;
                    sprintAudioSource.enabled = true;
                }
            }
        }
        else
        {
            // Stops the walk and sprint animations and sounds; rigidbody velocity is not changed
            // here.
            anim.SetBool("Walking", false);
            anim.SetBool("Sprinting", false);
            walkAudioSource.enabled = false;
            sprintAudioSource.enabled = false;
        }
    }

    /// <summary>
    /// An argument of 1 ends an attack and schedules CoolAttack after 0.5 s, 0 marks an attack as
    /// started, and other values do nothing.
    /// </summary>
    void AttackAllowed(int allowed)
    {
        if (allowed == 1)
        {
            Invoke("CoolAttack", 0.5f);
            anim.SetBool("Attacking", false);
        }
        else if (allowed == 0)
        {
            attackCooldown = false;
        }
    }

    void CoolAttack()
    {
        attackCooldown = true;
    }

    void IdleAudio()
    {
        // RandomStuff keeps calling this after death disables the component, so the enabled check
        // keeps dead monkeys quiet.
        if (gameObject.activeSelf == true && enabled == true)
        {
            if (health.currentHealth > 0)
            {
                // A provoked monkey plays one of MonkeyNEWHealth's damaged clips instead of an
                // idle clip.
                if (attackAllowed)
                {
                    health.Audio(1);
                }
                else if (!attackAllowed)
                {
                    // The clip is replaced only when rand equals an array index; any other value
                    // leaves the previously assigned clip to play again.
                    int rand = CRandom.Range(0, idleAudio.Length + 1);
                    for (int i = 0; i < idleAudio.Length; i++)
                    {
                        if (i == rand)
                        {
                            audioSource.clip = idleAudio[i];
                        }
                    }
                    audioSource.Play();
                }
            }
        }
    }

    void AttackAudio()
    {
        if(spearMonkey == true)
        {
            // Uses the same pick as IdleAudio, but plays on the separate attack AudioSource.
            int rand = CRandom.Range(0, attackSpearAudio.Length + 1);
            for (int i = 0; i < attackSpearAudio.Length; i++)
            {
                if (i == rand)
                {
                    attackAudioSource.clip = attackSpearAudio[i];
                }
            }
            attackAudioSource.Play();
        }
        else if(dartMonkey == true)
        {
            int rand = CRandom.Range(0, attackdartAudio.Length + 1);
            for (int i = 0; i < attackdartAudio.Length; i++)
            {
                if (i == rand)
                {
                    attackAudioSource.clip = attackdartAudio[i];
                }
            }
            attackAudioSource.Play();
        }
    }

    void Flip()
    {
        // Dead monkeys never flip; here facingRight and the sign of localScale.x change together.
        if (health.currentHealth > 0)
        {
            facingRight = !facingRight;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }

    /// <summary>
    /// Returns the sign of the target's x offset: 1 if it is to the right, -1 to the left, 0 at the
    /// same x; callers negate it to flee.
    /// </summary>
    int Move(GameObject WhatToMoveTo)
    {
        float pos_1 = transform.position.x;
        float pos_2 = (float)WhatToMoveTo.transform.position.x;
        int dir = 0;
        if (pos_1 > pos_2)
        {
            dir = -1;
        }
        else if (pos_1 < pos_2)
        {
            dir = 1;
        }
        return dir;
    }

    void RandomStuff()
    {
        // The next decision comes after a random 3 to 7 s.
        float time = CRandom.Range(3f, 7f);

        if(spearMonkey && attackAllowed ||dartMonkey && attackAllowed)
        { 
        walk = true;
        }
        else
        {
            // Unprovoked monkeys wander when rand is 2 or more and idle when it is 1.
            int rand = CRandom.Range(1, 4);
            if (rand >= 2)
            {
                walk = true;
            }
            else if (rand == 1)
            {
                walk = false;
            }
        }

        IdleAudio();

        // Inside the patrol limits, a wandering unprovoked monkey picks a new heading, and a
        // change of heading clears walk, so the turn costs one idle period. Example: direction 1
        // with rand 2 gives direction -1 and walk false.
        if (!attackAllowed && pos.x < bounds.y && pos.x > bounds.x && walk == true)
        {
            int rand = CRandom.Range(1, 3);
            if ((rand == 1 ? 1 : -1) != direction)
            {
                walk = false;
            }
            if (rand == 1)
            {
                direction = 1;
            }
            else if (rand == 2)
            {
                direction = -1;
            }
        }
        Invoke("RandomStuff", time);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only spear monkeys use this trigger to track melee reach.
        if (other.gameObject == GameInfo.player && spearMonkey == true)
        {
            inRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player && spearMonkey == true)
        {
            inRange = false;
        }
    }
}

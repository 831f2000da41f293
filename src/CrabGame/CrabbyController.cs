/*
 * Drives a creature that walks toward or away from the player, leaps at them and bites. Several
 * self-rescheduling Invoke loops feed FixedUpdate: PhysicsCheck every 0.1 s sets followPlayer and
 * jump from overlap circles on playerLayer, GetCords every 0.5 s turns randomDDD into FX,
 * RandomDIR every 6 to 10 s rerolls randomDDD, and RandomIdleAudio plays idle sounds. FixedUpdate
 * chooses attack, follow or stop and flips the sprite, while Update launches jumps. CrabbyHealth
 * also writes Attacking, Knockback, Allowed and walkingAudio.
 */
using UnityEngine;
using System;
using UnityEngine.InputSystem;

public class CrabbyController : BaseController
{
    #region Variables
    public float maxSpeed = 3f;
    public float followRange;
    public float jumpRadius;
    public Vector2 randomJumpHeight;
    public bool jumpCooled = true;
    public bool jump;
    public int attackDamage = 12;
    public bool facingRight;
    public bool Knockback;
    public bool Allowed = true;
    /// <summary>
    /// Starts at 1, so the first GetCords heads toward the player before RandomDIR's first reroll.
    /// </summary>
    private int randomDDD = 1;

    #region Objects/Components
    private Rigidbody2D rigidbody2d;
    private CrabbyHealth Health;
    private AudioSource audioSource;
    private Animator anim;

    #region Colliders/Layers
    public LayerMask playerLayer;
    #endregion

    #endregion

    #region Sound
    public AudioClip[] idleAudio;
    public AudioClip[] attackAudio;
    public AudioSource walkingAudio;
    #endregion

    /// <summary>
    /// Horizontal sign of movement: -1, 0 or 1, reversed by GetCords when randomDDD is 3.
    /// </summary>
    private float FX;

    private float attackCooldown;
    private bool followPlayer;
    private bool inAttackRange;
    public bool Attacking;
    #endregion

    protected override void Start()
    {
        base.Start();

        rigidbody2d = GetComponent<Rigidbody2D>();
        Health = GetComponent<CrabbyHealth>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        walkingAudio = transform.GetChild(0).GetComponent<AudioSource>();
        walkingAudio.enabled = false;

        GetCords();
        PhysicsCheck();
        Invoke("RandomIdleAudio", CRandom.Range(2.254f, 4.231f));
        Invoke("RandomDIR", CRandom.Range(2f, 4f));
    }

    void Update()
    {
        // Can't attack the player if they aren't alive!
        if (!GameInfo.playerAlive)
        {
            inAttackRange = false;
        }

        attackCooldown += Time.deltaTime;

        // jump is refreshed by PhysicsCheck, so this fires when the player is within jumpRadius,
        // the 7 s cooldown has passed and the creature is alive.
        if (jump && jumpCooled && Health.currentHealth > 0)
        {
            int chance = CRandom.Range(1, 3);

            float randomJump = CRandom.Range(randomJumpHeight.x, randomJumpHeight.y);
            // maxSpeed is multiplied by 4 for 0.415 s, e.g. 3 to 12 and back to 3. The 7 s
            // cooldown keeps two boosts from overlapping, so each divide undoes its own multiply.
            maxSpeed *= 4;
            rigidbody2d.AddForce(new Vector2(300 * FX, randomJump));
            Invoke("ResetSpeed", 0.415f);

            Invoke("Cool", 7);

            jump = false;
            jumpCooled = false;
        }
    }

    void ResetSpeed()
    {
        maxSpeed /= 4;
    }

    void RandomDIR()
    {
        randomDDD = CRandom.Range(1, 4);
        Invoke("RandomDIR", CRandom.Range(6f, 10f));
    }

    void GetCords()
    {
        // Values 1 and 2 head toward the player and 3 heads away; any other value leaves FX
        // unchanged.
        if (randomDDD == 1)
        {
            FX = Move(GameInfo.player);
        }
        else if (randomDDD == 2)
        {
            FX = Move(GameInfo.player);
        }
        else if (randomDDD == 3)
        {
            FX = Move(GameInfo.player) * -1;
        }

        Invoke("GetCords", 0.5f);
    }

    void RandomIdleAudio()
    {
        if (Health.currentHealth > 0 && !inAttackRange && idleAudio.Length != 0)
        {
            // When random is not a valid index, nothing is assigned and the previous clip plays
            // again.
            int random = CRandom.Range(0, idleAudio.Length + 1);
            for (int i = 0; i < idleAudio.Length; i++)
            {
                if (i == random)
                {
                    audioSource.clip = idleAudio[i];
                }
            }
            audioSource.Play();
        }
        Invoke("RandomIdleAudio", CRandom.Range(2.254f, 4.231f));
    }

    void PhysicsCheck()
    {
        followPlayer = Physics2D.OverlapCircle(transform.position, followRange, (int)playerLayer);
        jump = Physics2D.OverlapCircle(transform.position, jumpRadius, (int)playerLayer);

        Invoke("PhysicsCheck", 0.1f);
    }

    void FixedUpdate()
    {
        if (Allowed)
        {
            // attackCooldown counts seconds since the last attack started, so bites are at least 1
            // s apart; inAttackRange comes from the trigger callbacks.
            if (!Attacking && attackCooldown >= 1f && inAttackRange && GameInfo.playerScript.health > 0f && Health.currentHealth > 0 && Allowed)
            {
                anim.SetBool("Walking", false);
                anim.SetBool("Damaged", false);
                anim.SetBool("Attacking", true);
                walkingAudio.enabled = false;
                attackCooldown = 0;
                Attacking = true;
            }
            else if (followPlayer && Health.currentHealth > 0 && Allowed)
            {
                walkingAudio.enabled = true;
                anim.SetBool("Walking", true);
                rigidbody2d.velocity = new Vector2(maxSpeed * FX, rigidbody2d.velocity.y);
            }
            else if (Allowed)
            {
                walkingAudio.enabled = false;
                anim.SetBool("Walking", false);
                rigidbody2d.velocity = new Vector2(0f, rigidbody2d.velocity.y);
            }

            // Flipping follows the sign of velocity, so a stopped creature keeps its current
            // facing.
            if (Allowed && Health.currentHealth > 0)
            {
                if (facingRight && rigidbody2d.velocity.x < 0f && Allowed)
                {
                    Flip();
                }
                else if (!facingRight && rigidbody2d.velocity.x > 0f && Allowed)
                {
                    Flip();
                }
            }
        }

        // ApplyKnockback only raises this flag; here it becomes Allowed = false for knockTime,
        // during which none of the movement code above runs and velocity is left untouched.
        if (Knockback)
        {
            walkingAudio.enabled = false;
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
        }
    }

    void Cool()
    {
        jumpCooled = true;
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
        // Range is checked at the moment of the hit, so a player who left the trigger after the
        // wind-up takes no damage, yet the attack clip still plays.
        if (inAttackRange)
        {
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }
        int random = CRandom.Range(0, attackAudio.Length + 1);
        for (int i = 0; i < attackAudio.Length; i++)
        {
            if (i == random)
            {
                audioSource.clip = attackAudio[i];
            }
        }
        audioSource.Play();
    }

    void ResetAttack()
    {
        anim.SetBool("Attacking", false);
        Attacking = false;
    }

    void Flip()
    {
        if (Health.currentHealth > 0)
        {
            facingRight = !facingRight;
            Vector3 Scale = transform.localScale;
            Scale.x *= -1;
            transform.localScale = Scale;
        }
    }

    /// <summary>
    /// Compares x positions only: a crab at x = 5 and a target at x = 2 gives -1, and equal x gives
    /// 0, which stops horizontal movement.
    /// </summary>
    int Move(GameObject WhatToMoveTo)
    {
        float x = transform.position.x;
        float otherx = WhatToMoveTo.transform.position.x;
        int THINGY = 0;
        if (x > otherx)
        {
            THINGY = -1;
        }
        else if (x < otherx)
        {
            THINGY = 1;
        }

        return THINGY;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inAttackRange = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inAttackRange = false;
        }
    }
}

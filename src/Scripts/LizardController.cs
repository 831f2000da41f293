/*
 * Controls a ground lizard that walks toward the player, stops to attack when the player is inside
 * its trigger, and leaves movement to physics during knockback. GetCords refreshes the horizontal
 * sign FX every 0.5 s, Update counts up attackCooldown, and FixedUpdate chooses between attacking,
 * walking or standing, then turns the sprite to match its velocity. Attacking is set here and
 * cleared by ResetAttack or by LizardHealth.TakeDamage, and LizardHealth disables and re-enables
 * this component around death.
 */
using UnityEngine;

public class LizardController : BaseController
{
    private Rigidbody2D rigidbody2d;
    private LizardHealth Health;
    public float maxSpeed = 3.0f;
    private AudioSource audioSource;
    private Animator anim;
    public float followRange;
    public bool facingRight = false;
    public int attackDamage = 12;
    public bool Knockback;
    public LayerMask playerLayer;
    public bool Allowed = true;
    public AudioClip idleAudio1;
    public AudioClip idleAudio2;

    public AudioClip attackAudio1;
    public AudioClip attackAudio2;
    public AudioSource walkingAudio;
    /// <summary>
    /// Horizontal sign toward the player: -1, 0 or 1.
    /// </summary>
    private float FX;
    /// <summary>
    /// Seconds since the last attack began; a new attack needs at least 1.
    /// </summary>
    private float attackCooldown;

    //AI
    private bool followPlayer;
    /// <summary>
    /// Set and cleared by the trigger callbacks when the player's object enters or leaves.
    /// </summary>
    private bool inAttackRange;
    public bool Attacking;
    protected override void Start()
    {
        base.Start();
        rigidbody2d = GetComponent<Rigidbody2D>();
        Health = GetComponent<LizardHealth>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // The walking sound comes from the first child's AudioSource.
        walkingAudio = transform.GetChild(0).GetComponent<AudioSource>();
        
        walkingAudio.enabled = false;
        GetCords();
        Invoke("RandomIdleAudio", CRandom.Range(2.254f, 4.231f));
    }
    private void Update()
    {
        attackCooldown += Time.deltaTime;
    }
    void GetCords()
    {
        
        FX = Move(GameInfo.player);
        // Reschedules itself, so it keeps running every 0.5 s from Start on.
        Invoke("GetCords", 0.5f);
    }
    void RandomIdleAudio()
    {
        // Idle sounds play only while active, alive and not next to the player; the timer is
        // rescheduled either way.
        if (gameObject.activeSelf && Health.currentHealth > 0 && !inAttackRange)
        {
            // When the value is neither 1 nor 2, the clip set last is replayed.
            int Rand = CRandom.Range(1, 3);
            if (Rand == 1)
            {
                audioSource.clip = idleAudio1;
            }
            if (Rand == 2)
            {
                audioSource.clip = idleAudio2;
            }
            audioSource.Play();
        }
        Invoke("RandomIdleAudio", CRandom.Range(2.254f, 4.231f));
    }
    void FixedUpdate()
    {
        followPlayer = Physics2D.OverlapCircle(transform.position, followRange, playerLayer);
        //###### if the enemy can see the player ######
        if (GameInfo.CurrentPlayerHealth <= 0)
        {
            inAttackRange = false;
        }
        // With the cooldown elapsed and the player alive in range, the walk stops, and Attacking
        // keeps both this branch and the walk branch closed until it is cleared.
        if (!Attacking && attackCooldown >= 1f && inAttackRange && GameInfo.playerScript.health > 0 && Health.currentHealth > 0 && Allowed == true)
        {
            anim.SetBool("Walking", false);
            anim.SetBool("Damaged", false);
            anim.SetBool("Attacking", true);
            walkingAudio.enabled = false;
            attackCooldown = 0;
            Attacking = true;
        }
        //###### if the enemy cant attack player and can see player ######
        else if (!Attacking && followPlayer == true && Health.currentHealth > 0 && Allowed == true)
        {
            walkingAudio.enabled = true;
            anim.SetBool("Walking", true);
            // Only x is driven; y keeps its physics value so gravity still applies. With maxSpeed
            // 3 and FX -1 the lizard moves at -3.
            rigidbody2d.velocity = new Vector2(maxSpeed * FX, rigidbody2d.velocity.y);
        }
        //###### if the enemy cant see player ######
        else
        {
            // Also reached while Attacking is true, so the lizard stands still during an attack;
            // while Allowed is false, velocity is left to physics.
            if (Allowed)
            {
                walkingAudio.enabled = false;
                anim.SetBool("Walking", false);
                rigidbody2d.velocity = new Vector2(0, rigidbody2d.velocity.y);
            }
        }
        if (Allowed && Health.currentHealth > 0)
        {
            // Facing follows the sign of x velocity, so zero x velocity leaves it unchanged.
            if (facingRight && rigidbody2d.velocity.x < 0 && Allowed)
            {
                Flip();
            }
            else if (!facingRight && rigidbody2d.velocity.x > 0 && Allowed)
            {
                Flip();
            }
        }
        // The flag is used up once: movement writes stop for knockTime, then ResetK turns them
        // back on.
        if (Knockback)
        {
            walkingAudio.enabled = false;
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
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
        // Damage lands only if the player is still in the trigger when this runs; the sound plays
        // either way.
        if (inAttackRange)
        {
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }
        int Rand = CRandom.Range(1, 3);
        if (Rand == 1)
        {
            audioSource.clip = attackAudio1;
        }
        if (Rand == 2)
        {
            audioSource.clip = attackAudio2;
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
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }

    private int Move(GameObject WhatToMoveTo)
    {
        float moveFrom = transform.position.x;
        float moveTo = WhatToMoveTo.transform.position.x;
        int direction = 0;
        if (moveFrom > moveTo)
        {
            direction = -1;
        }
        else if (moveFrom < moveTo)
        {
            direction = 1;
        }
        return direction;

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject == GameInfo.player)
        {
            inAttackRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {        
        if (other.gameObject == GameInfo.player)
        {
            inAttackRange = false;
        }
    }
}

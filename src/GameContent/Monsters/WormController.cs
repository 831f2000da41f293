/*
 * Moves a worm along its patrol range or toward the player and bites the player on contact.
 * Self-rescheduling loops share state: Tick adds 0.1 to timer every 0.1 seconds, and GetCords
 * picks direction every 0.25 seconds from the player or from bounds. FixedUpdate refreshes
 * followPlayer, handles knockback and flipping, and attacks when timer reaches attackCooldown
 * while the player is in the trigger.
 */
using UnityEngine;

public class WormController : BaseController
{
    WormHealth health;
    private Rigidbody2D rigidbody2d;
    public float attackCooldown = 0.2f;
    public int attackDamage = 12;
    public float followRange = 8f;
    public float walkSpeed = 250f;
    public float chaseSpeed = 450f;
    public bool facingRight = true;
    public bool Allowed = true;
    public bool Knockback;
    public Vector2 bounds;
    public LayerMask playerLayer;
    int direction;
    float timer;
    bool followPlayer;
    bool inRange;

    AudioSource audioSource;
    public AudioClip[] walkAudio;

    protected override void Awake()
    {
        base.Awake();
        health = GetComponent<WormHealth>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        audioSource = transform.GetChild(0).GetComponent<AudioSource>();
        // Tick and GetCords start loops that reschedule themselves through Invoke.
        Tick();
        GetCords();
        GoPlaces();
    }

    void Tick()
    {
        timer += 0.1f;
        Invoke(nameof(Tick), 0.1f);
    }

    void FixedUpdate()
    {
        if (GameInfo.playerHealth > 0) {
            followPlayer = Physics2D.OverlapCircle(transform.position, followRange, playerLayer);
        } else {
            followPlayer = false;
        }
        // The flag set by ApplyKnockback locks movement and attacks for knockTime. Clearing it
        // keeps ResetK calls from stacking.
        if (Knockback) {
            Allowed = false;
            Invoke(nameof(ResetK), knockTime);
            Knockback = false;
        }
        if (Allowed && health.currentHealth > 0){
            if (facingRight && direction < 0) {
                Flip();
            } else if (!facingRight && direction > 0) {
                Flip();
            }
        }
        if (GameInfo.CurrentPlayerHealth <= 0) {
            inRange = false;
        }
        // With attackCooldown 0.2 and Tick adding 0.1, a bite can land about every second tick.
        if (timer >= attackCooldown && inRange && GameInfo.playerHealth > 0 && health.currentHealth > 0 && Allowed) {
            Attack();
            timer = 0f;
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
        if (inRange) {
            GameInfo.playerScript.TakeDamage(attackDamage);
        }
    }

    void GetCords()
    {
        // Outside follow mode, bounds.x and bounds.y are the left and right limits on local x.
        // Past either edge the direction turns back inward, and between them the last direction is
        // kept.
        if (followPlayer) {
            direction = Move(GameInfo.player);
        } else {
            Vector2 pos = transform.localPosition;
            if (pos.x > bounds.y)
            {
                direction = -1;
            }
            else if (pos.x < bounds.x)
            {
                direction = 1;
            }
        }
        // A zero direction, from the initial value or from an x position equal to the player's, is
        // replaced by a random pick between 1 and -1.
        if (direction == 0)
        {
            int randomize = CRandom.Range(1, 3);
            if (randomize == 1)
            {
                direction = 1;
            }
            else if (randomize == 2)
            {
                direction = -1;
            }
        }

        Invoke(nameof(GetCords), 0.25f);
    }

    public void GoPlaces()
    {
        if (health.currentHealth > 0 && Allowed) {
            if (!followPlayer) {
                // The force is walkSpeed or chaseSpeed times direction; for example, 450 * -1 =
                // -450 when chasing to the left. The y component reuses the current vertical
                // velocity.
                rigidbody2d.AddForce(new Vector2(walkSpeed * direction, rigidbody2d.velocity.y));
            }
            else if (followPlayer) {
                rigidbody2d.AddForce(new Vector2(chaseSpeed * direction, rigidbody2d.velocity.y));
            }
            WalkAudio();
		}
    }

    private void WalkAudio()
    {
        int num = CRandom.Range(0, walkAudio.Length + 1);
        for (int i = 0; i < walkAudio.Length; i++) {
            if (i == num) {
                audioSource.clip = walkAudio[i];
            }
        }
        audioSource.Play();
    }

    void Flip()
    {
        if (health.currentHealth > 0)
        {
            facingRight = !facingRight;
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }
    /// <summary>
    /// Returns the sign of the x gap to the target: -1, 0 or 1.
    /// </summary>
    int Move(GameObject WhatToMoveTo)
    {
        float pos = transform.position.x;
        float posToGo = WhatToMoveTo.transform.position.x;
        int FX = 0;
        if (pos > posToGo)
        {
            FX = -1;
        }
        else if (pos < posToGo)
        {
            FX = 1;
        }

        return FX;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inRange = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inRange = false;
        }
    }
}

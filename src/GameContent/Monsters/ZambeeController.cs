/*
 * A patrolling enemy that chases the player when close and strikes on trigger contact. Each
 * physics step advances the attack timer and turns a pending knockback into a pause of knockTime.
 * It then picks a direction, flips to face it and sets the horizontal speed. Finally it hits the
 * player when in range and off cooldown.
 */
using UnityEngine;

public class ZambeeController : BaseController
{
    public float walkSpeed = 6f;
    public float chaseSpeed = 10f;
    public float chaseRadius = 12f;
    public Vector2 bounds;
    public int attackDamage = 8;
    public float attackCooldown = 1f;
    public bool facingRight = true;
    public bool Allowed = true;
    public bool Knockback;
    public AudioSource walkAudio;

    ZambeeHealth health;
    Rigidbody2D rigidbody2d;
    int direction = 1;
    float timer;
    bool inRange;

    protected override void Awake()
    {
        base.Awake();
        health = GetComponent<ZambeeHealth>();
        rigidbody2d = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // The timer keeps counting while the enemy is paused, so the first strike after a
        // knockback can come at once.
        timer += Time.fixedDeltaTime;
        if (Knockback)
        {
            Allowed = false;
            Invoke(nameof(ResetK), knockTime);
            Knockback = false;
        }
        if (!Allowed || health.currentHealth <= 0)
            return;

        bool chase = GameInfo.playerAlive && ExtraFunctions.Overlap(transform.position, GameInfo.playerPos, chaseRadius);
        if (chase)
        {
            direction = GameInfo.playerPos.x < transform.position.x ? -1 : 1;
        }
        else
        {
            Vector2 pos = transform.localPosition;
            // Between the bounds it keeps its direction. It turns only after its local x passes
            // bounds.x on the left or bounds.y on the right.
            if (pos.x > bounds.y) direction = -1;
            else if (pos.x < bounds.x) direction = 1;
        }
        if (facingRight != direction > 0)
            Flip();
        rigidbody2d.velocity = new Vector2(direction * (chase ? chaseSpeed : walkSpeed), rigidbody2d.velocity.y);

        // This check sits after the early return, so a knocked-back or dead zambee cannot attack.
        if (inRange && timer >= attackCooldown && GameInfo.playerAlive)
        {
            GameInfo.playerScript.TakeDamage(attackDamage);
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

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
            inRange = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
            inRange = false;
    }
}

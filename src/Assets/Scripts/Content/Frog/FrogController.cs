/*
 * Moves a frog in random hops, either toward a nearby player or patrolling between two local
 * points, and damages the player on trigger contact. Awake starts PhysicsUpdate every 0.1 seconds
 * for player detection and grounding, GetCords every 0.25 seconds for hop direction, and GoPlaces,
 * which hops every 2 to 4.5 seconds. Update flips the sprite by x velocity and runs the attack
 * timer. Knockback pauses hopping for knockTime. FrogHealth disables this component on death and
 * enables it again on respawn.
 */
using UnityEngine;

public class FrogController : BaseController
{
    public int attackDamage = 15;

    /// <summary>
    /// These are the two patrol ends, compared against localPosition.
    /// </summary>
    public Vector2[] points = new Vector2[2];
    public AudioClip[] clips = new AudioClip[2];

    private Animator anim;
    private FrogHealth health;
    private AudioSource audioSource;
    private Rigidbody2D rigidbody2d;

    public bool facingRight = false;
    public LayerMask playerLayer;
    public LayerMask groundLayer;

    private float timer;
    private int direction;
    private bool followPlayer;
    private bool playerInRange;
    private bool grounded;
    private bool goA;
    private bool allowed = true;

    protected override void Awake()
    {
        base.Awake();

        anim = GetComponent<Animator>();
        health = GetComponent<FrogHealth>();
        audioSource = GetComponent<AudioSource>();

        rigidbody2d = GetComponent<Rigidbody2D>();

        InvokeRepeating(nameof(PhysicsUpdate), 0f, 0.1f);
        InvokeRepeating(nameof(GetCords), 0f, 0.25f);
        Invoke(nameof(GoPlaces), CRandom.Range(1.5f, 3.25f));
    }

    private void PhysicsUpdate()
    {
        if (gameObject.activeSelf)
        {
            // Players within 8 units switch GetCords from patrolling to chasing. Grounding within
            // 1.5 units feeds the animator.
            followPlayer = Physics2D.OverlapCircle(transform.position, 8, playerLayer);
            grounded = Physics2D.OverlapCircle(transform.position, 1.5f, groundLayer);

            anim.SetBool("grounded", grounded);
        }
    }

    // Update is called once per frame
    void Update()
    {
        float velocity = rigidbody2d.velocity.x;

        // The 0.8 threshold stops slow drift from flipping the sprite back and forth.
        if (facingRight == false && velocity > 0.8f)
        {
            Flip();
        }
        else if (facingRight == true && velocity < -0.8f)
        {
            Flip();
        }
        
        // 1/(1/dt) equals unscaledDeltaTime, so the timer counts real seconds whatever the time
        // scale.
        timer += 1f / (1f / Time.unscaledDeltaTime);

        if (GameInfo.playerAlive == false)
        {
            playerInRange = false;
        }

        // While the player is out of range, the timer keeps growing, so first contact attacks at
        // once. After that, Attack resets it, giving one bite per 0.8 seconds.
        if (timer >= 0.8f)
        {
            if (playerInRange && health.currentHealth > 0)
            {
                Attack();
            }
        }
    }

    private void GetCords()
    {
        if (followPlayer && GameInfo.playerScript.health > 0)
        {
            direction = ExtraFunctions.FindDirection(transform, GameInfo.player);
        }
        else
        {
            if (goA)
            {
                direction = ExtraFunctions.FindDirection(transform.localPosition, points[0]);
                // A non-positive product means the frog is at or past points[0]. Example: points
                // at x=0 and x=10. At x=3 the product is 3*10=30, so the frog keeps heading to A.
                // At x=-1 it is -10, so it turns toward points[1].
                if ((transform.localPosition.x - points[0].x) * (points[1].x - points[0].x) <= 0f)
                {
                    goA = false;
                }
            }
            else
            {
                direction = ExtraFunctions.FindDirection(transform.localPosition, points[1]);
                if ((transform.localPosition.x - points[1].x) * (points[0].x - points[1].x) <= 0f)
                {
                    goA = true;
                }
            }
        }
    }

    public void GoPlaces()
    {
        if (health.currentHealth > 0 && allowed)
        {
            Hop();
        }
        // GoPlaces reschedules even when no hop happened, so the loop survives knockback and
        // death.
        Invoke(nameof(GoPlaces), CRandom.Range(2f, 4.5f));
    }

    private void Hop()
    {
        if (enabled)
        {
            // The hop replaces the velocity: the horizontal part scales with direction, and the
            // vertical part is drawn separately.
            float jump = CRandom.Range(10, 13);
            float hop = CRandom.Range(13, 17);

            PlayAudio(false);
            rigidbody2d.velocity = new Vector2(jump * direction, hop);
        }
    }

    public void PlayAudio(bool deathAudio)
    {
        if (gameObject.activeSelf)
        {
            if (deathAudio)
            {
                // clips[1] is the death sound at volume 0.7, and clips[0] is the hop sound at 0.4.
                audioSource.clip = clips[1];
                audioSource.volume = 0.7f;
            }
            else
            {
                audioSource.clip = clips[0];
                audioSource.volume = 0.4f;
            }
            audioSource.Play();
        }
    }

    public override void ApplyKnockback()
    {
        // Hopping pauses for knockTime. Update's flip and attack logic keep running.
        allowed = false;
        Invoke(nameof(ResetKnockback), knockTime);
    }

    private void ResetKnockback()
    {
        allowed = true;
    }

    private void Attack()
    {
        // The timer resets even when no damage is dealt.
        timer = 0;

        if (GameInfo.playerScript.health > 0 && playerInRange)
        {
            GameInfo.playerScript.TakeDamage(attackDamage);
        }
    }

    private void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            playerInRange = false;
        }
    }
}

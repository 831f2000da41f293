/*
 * Moves the pirate boss toward a follow target, which is the player while the player has health
 * and the home object otherwise. Self-rescheduling timers split the work: CordsCheck turns the
 * target into followX every 0.2 s, HomeCheck picks the target every second, and PhysicsCheck
 * samples the jump probes and jumpBounds every 0.1 s. FixedUpdate walks when followPlayer is set
 * and the attack is ready, flips to face followX and tries a jump when a probe fires. Jumps are
 * rate-limited by flags reset in Cool and ResetRealJC. ApplyKnockback suspends all of this for
 * knockTime.
 */
using UnityEngine;

public class PirateController : BaseController
{
    [SerializeField] private CircleCollider2D groundCollider;

    Animator anim;
    public Rigidbody2D rigidbody2d;
    private AudioSource audioSource;
    PirateHealth Health;
    PirateAttack Attack;

    int followX;
    public bool facingRight;
    public LayerMask ground;

    bool homeCheck = true;
    public GameObject airCheck, jumpCheck, home, whatToFollow;

    public bool Knockback, followPlayer, goHome;

    public float maxSpeed, jumpHeight;

    bool jump, airJump, jumpStarted;
    bool jumpCooled = true;
    bool airJumpCooled = true;
    bool realJumpCool = true;
    public bool Allowed = true;

    public int xModifier = 10;
    public float playerYGreaterThenToFollow;

    public Vector2 jumpBounds;

    bool inJumpBounds;

    public AudioClip jumpAudio;

    /// <summary>
    /// True while the ground collider touches any layer in the ground mask.
    /// </summary>
    private bool IsGrounded
    {
        get { return groundCollider.IsTouchingLayers(ground); }
    }

    protected override void Start()
    {
        // The target is set before the timers start, because the first CordsCheck reads it.
        whatToFollow = GameInfo.player;
        base.Start();
        anim = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        Health = GetComponent<PirateHealth>();
        Attack = GetComponent<PirateAttack>();

        CordsCheck();
        HomeCheck();
        PhysicsCheck();
        // jumpStarted stays false until this first Cool, so no jump happens during the first 5 s.
        Invoke("Cool", 5f);
    }

    public void HomeCheck()
    {
        if(homeCheck == true)
        {
            // While homeCheck is false (after reaching home, until leaving the home trigger),
            // goHome is not recomputed.
            goHome = GameInfo.playerHealth <= 0;
        }

        whatToFollow = goHome ? home : GameInfo.player;

        Invoke("HomeCheck", 1f);
    }

    void FixedUpdate()
    {
        if (Allowed && Health.currentHealth > 0)
        {
            // Walking also needs the player alive and above playerYGreaterThenToFollow in y.
            if (followPlayer && Attack.attackCooled && GameInfo.playerHealth > 0 && GameInfo.playerPos.y > playerYGreaterThenToFollow)
            {
                Walk(maxSpeed, followX);
            }
            else
            {
                anim.SetBool("Walking", false);
            }

            // && binds tighter than ||, so the pirate flips when it faces right and followX is
            // negative, or faces left and followX is positive.
            if (facingRight && followX < 0 || !facingRight && followX > 0)
            {
                Flip();
            }

            // Each probe path clears its own cooled flag before calling Jump, which needs one of
            // them off to push; Cool reopens both after 0.2 s.
            if (jump && jumpCooled && jumpStarted)
            {
                jumpCooled = false;
                Jump();
                Invoke("Cool", 0.2f);
            }

            if (airJump && airJumpCooled && jumpStarted)
            {
                airJumpCooled = false;
                Jump();
                Invoke("Cool", 0.2f);
            }
        }
        else
        {
            anim.SetBool("Walking", false);
        }
        // Grounded is updated every step, even when the pirate may not act.
        anim.SetBool("Grounded", IsGrounded);

        // Knockback is consumed once, and Allowed stays off for knockTime until ResetK.
        if (Knockback)
        {
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
        }
    }

    void PhysicsCheck()
    {
        float ply_x = transform.position.x;
        // Uses the pirate's own x, with both jumpBounds limits exclusive.
        if (ply_x > jumpBounds.x && ply_x < jumpBounds.y)
        {
            inJumpBounds = true;
        }
        else
        {
            inJumpBounds = false;
        }

        // airJump is true when nothing of the ground mask is within 0.2 of airCheck; jump is true
        // when ground is within 0.1 of jumpCheck.
        airJump = !Physics2D.OverlapCircle(airCheck.transform.position, 0.2f, ground);
        jump = Physics2D.OverlapCircle(jumpCheck.transform.position, 0.1f, ground);
        Invoke("PhysicsCheck", 0.1f);
    }

    void Cool()
    {
        jumpCooled = true;
        airJumpCooled = true;
        jumpStarted = true;
    }

    public override void ApplyKnockback()
    {
        Knockback = true;
    }

    public void ResetK()
    {
        Allowed = true;
    }

    public void Jump()
    {
        // Besides the cooled flags, a push needs the pirate alive, grounded, inside jumpBounds and
        // at least 0.25 s past the last push.
        if (Health.currentHealth > 0 && IsGrounded && jumpStarted && inJumpBounds && realJumpCool)
        {
            if (jumpCooled == false || airJumpCooled == false)
            {
                audioSource.clip = jumpAudio;
                audioSource.Play();
                // Force is relative to the body's rotation; maxSpeed 3, xModifier 10 and followX
                // -1 give (-30, jumpHeight).
                rigidbody2d.AddRelativeForce(new Vector2((maxSpeed * xModifier) * followX, jumpHeight));
                realJumpCool = false;
                Invoke("ResetRealJC", 0.25f);
            }
        }
    }

    void ResetRealJC()
    {
        realJumpCool = true;
    }

    void Walk(float speed, int direction)
    {
        if (Health.currentHealth > 0)
        {
            // Only x velocity is set, so gravity and jump velocity on y are kept.
            rigidbody2d.velocity = new Vector2(speed * direction, rigidbody2d.velocity.y);
            anim.SetBool("Walking", true);
        }
    }

    void CordsCheck()
    {
        followX = Direction(whatToFollow);
        Invoke("CordsCheck", 0.2f);
    }
    void Flip()
    {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x * -1, scale.y, scale.z);
    }

    /// <summary>
    /// Returns 1 when the target is to the right, -1 to the left, and 0 at the same x.
    /// </summary>
    public int Direction(GameObject whatToFollow)
    {
        float x = whatToFollow.transform.position.x;
        float enemy = transform.position.x;

        int dir = 0;

        if (x > enemy)
        {
            dir = 1;
        }
        else if (x < enemy)
        {
            dir = -1;
        }
        return dir;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Reaching home turns the pirate around, stops going home, and delays the next HomeCheck
        // by 5 s.
        if(other.gameObject == home && goHome)
        {
            CancelInvoke("HomeCheck");
            Invoke("HomeCheck", 5);
            Flip();
            homeCheck = false;
            goHome = false;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject == home)
        {
            homeCheck = true;
        }
    }
}

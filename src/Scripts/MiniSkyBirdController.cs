/*
 * Controls the mini bird's flight. For the first 0.65 s it falls with half gravity and a Fall
 * animation, then flies straight at the player using a per-axis sign direction and a speed
 * rerolled every 2.5 s. GetCords and RandomSpeed keep themselves going with Invoke, and
 * FixedUpdate writes velocity and flips the sprite while health is above zero.
 */
using UnityEngine;

public class MiniSkyBirdController : BaseController
{
    //Making changes? make sure to test on the Mini SkyBirds as they have their own script!
    //components
    private Animator anim;
    private Rigidbody2D rigidbody2d;
    //sprites
    public bool facingRight;

    //movement
    public Vector2 randomSpeed = new Vector2(4, 6);
    private float maxSpeed = 5;

    //detection
    public LayerMask playerLayer;
    private bool followPlayer;

    private MiniSkyBirdHealth health;
    private Vector2 direction;

    protected override void Awake()
    {
        base.Awake();
        health = GetComponent<MiniSkyBirdHealth>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        GetCords();
        RandomSpeed();
        Invoke("Activate", 0.65f);
        rigidbody2d.gravityScale = 0.5f;
        anim.SetBool("Fall", true);
        // Disabling the component stops FixedUpdate until Activate runs; Invoke calls still fire
        // while it is disabled.
        enabled = false;
    }

    private void Activate()
    {
        rigidbody2d.gravityScale = 0;
        anim.SetBool("Fall", false);
        enabled = true;
    }

    void FixedUpdate()
    {
        // Uses a fixed 200-unit radius on playerLayer.
        followPlayer = Physics2D.OverlapCircle(transform.position, 200, playerLayer);
        // Read before the new velocity is set, so flipping reacts to the previous step's motion.
        Vector2 velocity = rigidbody2d.velocity;
        //###### if the enemy can see the player ######        
        if (health.currentHealth > 0)
        {
            if (followPlayer)
            {
                // Vertical speed is 80% of horizontal: with maxSpeed 5 and the player up and to
                // the left, this gives (-5, 4).
                rigidbody2d.velocity = new Vector2(maxSpeed * direction.x, (maxSpeed * 0.8f) * direction.y);
            }
            // The 0.5 dead zone keeps small drift from flipping the sprite.
            if (velocity.x < -0.5f && facingRight)
            {
                Flip();
            }
            else if (velocity.x > 0.5f && !facingRight)
            {
                Flip();
            }
        }
    }

    public override void ApplyKnockback()
    {

    }

    void GetCords()
    {
        direction = Fly(GameInfo.player);
        Invoke("GetCords", 0.5f);
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    private Vector2 Fly(GameObject whatToFollow)
    {
        Vector2 xDirection = new Vector2(0, 0);
        Vector2 followFrom = transform.position;
        Vector2 moveTo = whatToFollow.transform.position;
        // Each axis becomes 1 or -1, or stays 0 when the positions are equal.
        if (moveTo.x > followFrom.x)
        {
            xDirection.x = 1;
        }
        else if (moveTo.x < followFrom.x)
        {
            xDirection.x = -1;
        }

        if (moveTo.y > followFrom.y)
        {
            xDirection.y = 1;
        }
        else if (moveTo.y < followFrom.y)
        {
            xDirection.y = -1;
        }
        return xDirection;
    }

    private void RandomSpeed()
    {
        maxSpeed = CRandom.Range(randomSpeed.x, randomSpeed.y);
        // Reschedules itself, so the speed changes every 2.5 s.
        Invoke("RandomSpeed", 2.5f);
    }
}

/*
 * Moves a creature back and forth at random within a local x range. Start schedules PhysicsCheck
 * every 0.1 s to refresh the ground and jump flags, and PositionCheck every second to steer the
 * creature back when it is outside bounds. It also starts a self-rescheduling RandomStuff that
 * re-rolls direction and walking. FixedUpdate reads those flags to set velocity, the walking
 * animation and audio, to jump and to flip the sprite. Touching the Player stops the walk.
 */
using UnityEngine;

public class RandomWalk : MonoBehaviour
{
    GameObject Player;
    Animator anim;
    Rigidbody2D rigidbody2d;
    AudioSource audioSource;
    public AudioSource jumpAudio;

    public Vector2 bounds;
    public Vector2 randomWalkTime = new Vector2(5, 11);
    public float jumpHeight;
    public float maxSpeed;
    public bool facingRight;
    /// <summary>
    /// Cleared when a jump fires and set again by Cool 0.2 s later, so one contact of the jump
    /// check cannot add force on several consecutive physics steps.
    /// </summary>
    bool jumpCooled = true;

    public bool canRandomlyChangeDirection = true;
    public GameObject groundCheck;
    public GameObject jumpCheck;
    public LayerMask ground;

    int randomMove;
    bool walk;
    bool jump;
    bool grounded;
    bool atPlayer;
    bool inBounds;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");

        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        InvokeRepeating(nameof(PhysicsCheck), 0, 0.1f);
        InvokeRepeating(nameof(PositionCheck), 0, 1.0f);

        float randomT = CRandom.Range(5, 11);

        Invoke(nameof(RandomStuff), randomT);
    }

    void FixedUpdate()
    {
        if (!atPlayer && walk)
        {
            rigidbody2d.velocity = new Vector2(maxSpeed * randomMove, rigidbody2d.velocity.y);
            anim.SetBool("Walking", true);

            if (grounded) audioSource.enabled = true;
            else audioSource.enabled = false;
        }
        else
        {
            anim.SetBool("Walking", false);
            audioSource.enabled = false;
        }

        // jump is set by PhysicsCheck whenever the jumpCheck circle touches the ground layer, and
        // it is consumed here only while grounded.
        if (jump && jumpCooled && grounded)
        {
            rigidbody2d.AddForce(new Vector2(rigidbody2d.velocity.x, jumpHeight));
            if (jumpAudio.isActiveAndEnabled) jumpAudio.Play();
            Invoke(nameof(Cool), 0.2f);
            jumpCooled = false;
            jump = false;
        }

        // Facing follows the sign of maxSpeed * randomMove, so it can also change while the
        // creature stands still, since randomMove keeps its last value.
        if (facingRight && maxSpeed * randomMove < 0)
        {
            Flip();
        }
        else if (!facingRight && maxSpeed * randomMove > 0)
        {
            Flip();
        }
    }

    void Cool()
    {
        jumpCooled = true;
    }

    void PositionCheck()
    {
        Vector2 localPos = transform.localPosition;

        if (localPos.x > bounds.x && localPos.x < bounds.y)
        {
            inBounds = true;
        }
        else
        {
            // Delays the next RandomStuff by a full random interval, then forces a walk toward the
            // range: left of bounds.x gives randomMove 1, and right of bounds.y gives -1.
            CancelInvoke(nameof(RandomStuff));
            Invoke(nameof(RandomStuff), CRandom.Range(randomWalkTime.x, randomWalkTime.y));

            int pos = 0;
            if (localPos.x < bounds.x)
            {
                pos = 1;
            }
            else if (localPos.x > bounds.y)
            {
                pos = -1;
            }

            inBounds = false;
            randomMove = pos;

            walk = true;
        }
    }

    void PhysicsCheck()
    {
        grounded = Physics2D.OverlapCircle(groundCheck.transform.position, 0.8f, ground);
        jump = Physics2D.OverlapCircle(jumpCheck.transform.position, 0.25f, ground);
    }

    void RandomStuff()
    {
        float time = CRandom.Range(randomWalkTime.x, randomWalkTime.y);
        int ran = CRandom.Range(1, 3);
        int ran_2 = CRandom.Range(1, 3);

        // With canRandomlyChangeDirection off, direction is re-rolled only while standing still,
        // so a walk keeps its heading. walk itself is re-rolled on every call, and the call
        // reschedules itself.
        if (canRandomlyChangeDirection)
        {
            if (ran_2 == 1)
            {
                randomMove = 1;
            }
            else
            {
                randomMove = -1;
            }
        }
        else if (!canRandomlyChangeDirection && !walk)
        {
            if (ran_2 == 1)
            {
                randomMove = 1;
            }
            else
            {
                randomMove = -1;
            }
        }

        if(ran == 1)
        {
            walk = true;
        }
        else
        {
            walk = false;
        }

        Invoke(nameof(RandomStuff), time);
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            atPlayer = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            atPlayer = false;
        }
    }
}

/*
 * Drives a walking creature that chases the player within a randomised radius and jumps to climb
 * toward them or to get moving again. Timers split the work: Coords updates the horizontal
 * direction every 0.5 s, PhysicsUpdate refreshes followPlayer every 0.1 s, and JumpCheck tests for
 * a jump at a randomly drawn interval. FixedUpdate passes speed and direction to the inherited
 * Walk.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Florp : Creature
{
    public Vector2 randomFollowRadius = new Vector2(7, 11);
    private float followRadius = 9.5f;
    //movement
    public Vector2 randomWalkSpeed = new Vector2(3f, 6f);
    private float walkSpeed = 4.5f;

    public Vector2 randomJumpHeight = new Vector2(2200, 2400);
    private float jumpHeight = 2300;
    private bool jumpCooled = true;
    private bool grounded
    {
        get
        {
            // Counts as grounded only while the feet collider touches the Locations layer.
            return feet.IsTouchingLayers(LayerMask.GetMask("Locations"));
        }
    }
    //detection
    private bool followPlayer;


    //Audioclips
    public GameObject walkingAudio;
   
    //combat

    private int direction;
    public GameObject jumpingAudio;
    private AudioSource jumpAudio;

    private CircleCollider2D feet;

    protected override void Awake()
    {
        base.Awake();
        jumpAudio = jumpingAudio.GetComponent<AudioSource>();
        feet = GetComponent<CircleCollider2D>();
        followRadius = CRandom.Range(randomFollowRadius);
        walkSpeed = CRandom.Range(randomWalkSpeed);
        Invoke("IdleAudio", CRandom.Range(3f, 5f));
        InvokeRepeating("Coords", 0.5f, 0.5f);
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
        // The start delay and the repeat interval are each drawn once, separately.
        InvokeRepeating("JumpCheck", CRandom.Range(0.7f, 1.4f), CRandom.Range(0.7f, 1.4f));
    }

    private void Coords()
    {
        direction = CMath.DirectionX(Position, PlayerPos);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        followPlayer = ExtraFunctions.Overlap(Position, PlayerPos, followRadius);
    }

    private void FixedUpdate()
    {
        if (followPlayer && health > 0 && playerHealth > 0)
        {
            float speedMod = 0;
            if (attacking)
            {
                // Slows the chase while attacking: at walkSpeed 4.5 the speed passed to Walk
                // becomes 1.5.
                speedMod = -3;
            }
            Walk(walkSpeed + speedMod, direction, walkingAudio, true, "Walking");
            FlipWork();
        }
        else
        {
            Walk(walkSpeed, direction, walkingAudio, false, "Walking");
        }
    }
    private void JumpCheck()
    {
        if (followPlayer)
        {
            // Jumps when the player is more than 4 units above, or when horizontal speed has
            // dropped under 0.5, which includes standing still.
            if ((CMath.Diff(Position.y, PlayerPos.y) > 4 && PlayerPos.y > Position.y) || primativeVelocityAbs.x < 0.5f)
            {
                Jump();
            }
        }
    }

    private void Jump()
    {
        if (grounded && health > 0 && jumpCooled)
        {
            jumpAudio.Play();
            // The horizontal part is twice the current x velocity, so a jump keeps the run
            // direction.
            rigidbody2d.AddForce(new Vector2(rigidbody2d.velocity.x * 2, jumpHeight));
            jumpCooled = false;
            // Blocks a second jump for 0.25 s even if the feet still touch ground just after
            // take-off.
            Invoke("CoolJump", 0.25f);
        }
    }

    private void CoolJump()
    {
        jumpCooled = true;
    }

    public void IdleAudio()
    {
        if (CRandom.Bool)
        {
            PlayAudio(ClipType.Regular);
        }
        // Reschedules itself every 3 to 5 s whether or not a sound played.
        Invoke("IdleAudio", CRandom.Range(3f, 5f));
    }

    protected override void Die()
    {
        base.Die();
        // The upper bound is redrawn on every pass of the loop.
        for (int i = 0; i < CRandom.Range(1, 3); i++)
        {
            ExtraFunctions.DropItem(gameObject, 292, 1);
        }
    }
}

/*
 * Drives a wandering creature that turns on the player once it is hurt. Awake runs PhysicsUpdate
 * every 0.1 s and runs Jump and Randomize at random intervals fixed at startup. Randomize rerolls
 * walking, direction, speed, jump force and chase radius, and PhysicsUpdate decides whether the
 * player is inside that radius. FixedUpdate turns these flags into wander, flee or chase movement
 * inside an x range. The anger flag is static, so hitting one instance angers every instance, and
 * the Forgive timer of whichever was hit last calms them all.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Frosty : Creature
{
    /// <summary>
    /// Allowed x range: x holds the left edge and y holds the right edge, not a size.
    /// </summary>
    public static Vector2 bounds = new Vector2(1799, 1870.2f);

    public static State playerState;

    public AudioSource walkAudio;
    public AudioSource jumpAudio;

    public Vector2 randomWalkSpeed = new Vector2(3, 6);
    public Vector2 randomJumpForce = new Vector2(4, 6);
    public Vector2 randomChaseFleeRadius = new Vector2(9, 14);

    [SerializeField] private bool walk;
    [SerializeField] private bool tooClose;

    [SerializeField] private float walkSpeed = 4.5f;
    [SerializeField] private float jumpForce = 5f;
    [SerializeField] private float chaseFleeRadius = 11.5f;

    [SerializeField] private int direction;

    [SerializeField] private bool goBack;

    protected override void Awake()
    {
        base.Awake();

        // Widens the reroll range from (9, 14) to (13.5, 21) before Randomize first reads it.
        randomChaseFleeRadius *= 1.5f;

        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
        InvokeRepeating("Jump", CRandom.Range(1.5f, 3), CRandom.Range(1.5f, 3));
        InvokeRepeating("Randomize", CRandom.Range(2f, 5), CRandom.Range(2f, 5));
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        if (playerState == State.Angry)
        {
            // Only an angry player state can make the creature too close; in any other state
            // tooClose is cleared each tick.
            tooClose = ExtraFunctions.Overlap(PlayerPos, Position, chaseFleeRadius);
        }
        else
        {
            tooClose = false;
        }
    }

    bool inBounds => Position.x > bounds.x && Position.x < bounds.y;

    /// <summary>
    /// Steers back inward near an edge. With bounds (1799, 1870.2), x below 1805 gives 1, x above
    /// 1864.2 gives -1, and anything between keeps the current direction.
    /// </summary>
    int boundsDirection
    {
        get
        {
            if (Position.x < bounds.x + 6)
            {
                return 1;
            }
            else if (Position.x > bounds.y - 6)
            {
                return -1;
            }
            return direction;
        }
    }

    void FixedUpdate()
    {
        if (health <= 0 || playerHealth <= 0)
        {
            Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
        }
        else
        {
            // Equivalent to walk && (!tooClose || canAttack): a wandering creature keeps wandering
            // unless it is fleeing a player it cannot attack.
            if (walk && (!tooClose && !canAttack || canAttack))
            {
                if (!inBounds)
                {
                    direction = boundsDirection;
                }
                Walk(walkSpeed, direction, walkAudio.gameObject, true, "Walking");
                FlipWork();
            }
            else if (tooClose)
            {
                if (!canAttack)
                {
                    direction = ExtraFunctions.FindDirection(Position, PlayerPos) * -1;

                    // Fleeing past the range edge sets goBack for 4 s, and during that time
                    // direction follows boundsDirection instead of pointing away from the player.
                    // The !goBack test stops a second ResetBack from being scheduled.
                    if (!inBounds && !goBack)
                    {
                        goBack = true;
                        Invoke("ResetBack", 4f);
                    }

                    if (goBack)
                    {
                        direction = boundsDirection;
                    }

                    Walk(walkSpeed + 1f, direction, walkAudio.gameObject, true, "Walking");
                    FlipWork();
                }
                else if (!attacking)
                {
                    direction = ExtraFunctions.FindDirection(Position, PlayerPos);
                    Walk(walkSpeed + 1f, direction, walkAudio.gameObject, true, "Walking");
                    FlipWork();
                }
                else
                {
                    Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
                }
            }
            else
            {
                Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
            }
        }
    }

    void ResetBack()
    {
        goBack = false;
    }

    public override void TakeDamage(int amount)
    {
        playerState = State.Angry;
        base.TakeDamage(amount);

        // Cancelling first means each hit restarts the calm-down delay instead of stacking timers.
        CancelInvoke("Forgive");
        Invoke("Forgive", CRandom.Range(60f, 360f));
    }

    protected override void Die()
    {
        if (CRandom.Boolean(1, 3))
        {
            DropItem(1, 1, ItemID.Carrot);
        }

        base.Die();
    }

    protected override void Attack()
    {
        // Without anger the attack timer is held at 0, so base.Attack never runs.
        if (playerState != State.Angry)
        {
            attackTimer = 0;
        }
        else
        {
            base.Attack();
        }
    }

    void Jump()
    {
        if (health <= 0 || playerHealth <= 0) { return; }

        // Jumps only while heading somewhere and either wandering or already moving at least 0.5
        // horizontally, and then only if the random check passes.
        if (direction != 0 && (walk || Mathf.Abs(primativeVelocity.x) >= 0.5f))
        {
            if (ExtraFunctions.RandomValue(1, 2))
            {
                rigidbody2d.Jump(jumpForce);
                if (jumpAudio.isActiveAndEnabled)
                {
                    jumpAudio.Play();
                }
            }
        }
    }

    void Forgive()
    {
        playerState = State.Neutral;
    }

    void RandomizeAttack()
    {
        SetIntAnim("Attack Varient", CRandom.Range(1, 3));
    }

    void Randomize()
    {
        walk = walk.Randomize(1, 3);
        direction = direction.Randomize(-1, 1);
        walkSpeed = CRandom.Range(randomWalkSpeed);
        jumpForce = CRandom.Range(randomJumpForce);
        chaseFleeRadius = CRandom.Range(randomChaseFleeRadius);
    }
}

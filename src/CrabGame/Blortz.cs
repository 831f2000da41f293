/*
 * Runs a wandering creature that chases the player. PhysicsUpdate, repeated every 0.1 s, decides
 * whether the player is within followRange and points direction at them. RandomStuff reschedules
 * itself every 3 to 5 s and picks idle walking while the creature is not chasing. FixedUpdate
 * turns chasePlayer, walk and direction into movement through the inherited Walk and Flip, and
 * stops whenever allowed is false, health is zero or an attack is running.
 */
using UnityEngine;

public class Blortz : Creature
{
    public float followRange;
    public Vector2 bounds;

    public float walkSpeed = 4.0f;
    public float chaseSpeed = 9.0f;

    private GameObject walkingAudio;

    private bool chasePlayer;

    private bool walk;
    private int direction;

    protected override void Awake()
    {
        base.Awake();

        walkingAudio = transform.GetChild(0).gameObject;

        Invoke("RandomStuff", CRandom.Range(2f, 6f));
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        chasePlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, followRange);
        if (chasePlayer)
        {
            direction = ExtraFunctions.FindDirection(transform, GameInfo.player);
        }
    }

    private void FixedUpdate()
    {
        if (allowed && health > 0 && !attacking)
        {
            if (chasePlayer && GameInfo.playerHealth > 0 && !canAttackPlayer)
            {
                Walk(chaseSpeed, direction, walkingAudio, true, "Walking");
            }
            else if (walk)
            {
                Walk(walkSpeed, direction, walkingAudio, true, "Walking");
            }
            else
            {
                SafeAnimator.SetBool("Walking", false);
                if (walkingAudio.activeSelf)
                {
                    walkingAudio.SetActive(false);
                }
            }

            // The ±0.5 dead zone keeps small velocity jitter from flipping the sprite back and
            // forth.
            if (rigidbody2d.velocity.x > 0.5f && !facingRight)
            {
                Flip();
            }
            else if (rigidbody2d.velocity.x < -0.5f && facingRight)
            {
                Flip();
            }
        }

        if(health <= 0)
        {
            if (walkingAudio.activeSelf)
            {
                walkingAudio.SetActive(false);
            }
        }
    }

    private void RandomStuff()
    {
        if (!chasePlayer)
        {
            if (InBounds())
            {
                walk = ExtraFunctions.RandomValue(1, 3);
                direction = ExtraFunctions.RandomInt(-1, 1);
            }
            else
            {
                // bounds.x is the left limit and bounds.y the right; with bounds (-10, 10) and x =
                // 12, direction becomes -1 and the creature walks back inside. At exactly -10 or
                // 10, InBounds is false but neither branch matches, so the old direction is kept
                // while walk is set true.
                if(transform.localPosition.x > bounds.y)
                {
                    direction = -1;
                }
                else if(transform.localPosition.x < bounds.x)
                {
                    direction = 1;
                }

                walk = true;
            }

            if (ExtraFunctions.RandomValue(1, 2))
            {
                PlayAudio(ClipType.Regular);
            }
        }
        // Rescheduled even while chasing, so wandering resumes within about 5 s of the player
        // leaving range.
        Invoke("RandomStuff", CRandom.Range(3f, 5f));
    }

    private bool InBounds()
    {
        float x = transform.localPosition.x;

        if(x > bounds.x && x < bounds.y)
        {
            return true;
        }

        return false;
    }
}

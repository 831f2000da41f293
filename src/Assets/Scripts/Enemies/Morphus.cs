/*
 * Drives a ground creature that wanders at random and chases the player when near; the Large size
 * charges, then backs away after landing a hit. Awake rerolls its speeds and radius and starts
 * three timers: a self-rescheduling Jump, a self-rescheduling RandomStuff that picks the wander
 * state while not chasing, and PhysicsUpdate every 0.1 s, which sets chasePlayer and direction.
 * FixedUpdate turns that shared state into Walk calls for each size. GiveDamage sets tooClose, and
 * ResetAttack clears it 2 to 5 s later through NotTooClose.
 */
using UnityEngine;

public class Morphus : Creature
{
    public float walkSpeed = 4;
    public float chaseSpeed = 8;
    public float chaseRadius = 9;

    public Size size;

    private GameObject walkingAudio;

    private bool walk;
    private bool tooClose;
    private bool chasePlayer;
    private int direction;

    protected override void Awake()
    {
        base.Awake();
        walkingAudio = transform.GetChild(0).gameObject;

        // Each value is rerolled around its Inspector setting, e.g. a walkSpeed of 4 becomes a
        // value between 3 and 6.
        walkSpeed = CRandom.Range(walkSpeed - 1, walkSpeed + 2);
        chaseSpeed = CRandom.Range(chaseSpeed - 1, chaseSpeed + 2);
        chaseRadius = CRandom.Range(chaseRadius - 1, chaseRadius + 2);

        Invoke("Jump", CRandom.Range(1, 3f));
        Invoke("RandomStuff", CRandom.Range(2, 6f));

        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        if (!tooClose)
        {
            chasePlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, chaseRadius);
        }
        else
        {
            // While backing off after a hit, the detection radius doubles, e.g. from 9 to 18, so
            // the creature keeps tracking the player it is retreating from.
            chasePlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, chaseRadius * 2);
        }

        // direction follows the player only while chasing; otherwise it keeps the value
        // RandomStuff chose.
        if (chasePlayer)
        {
            direction = ExtraFunctions.FindDirection(transform.position, GameInfo.player.transform.position);
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    void FixedUpdate()
    {
        // All movement stops once health reaches zero or allowed is false.
        if (allowed && health > 0)
        {
            if (size == Size.Large)
            {
                if (chasePlayer && GameInfo.playerHealth > 0)
                {
                    if (!tooClose)
                    {
                        Walk(chaseSpeed, direction, walkingAudio, true, "Charging");
                    }
                    else
                    {
                        SetBoolAnim("Charging", false);
                        // Reversing the direction makes a Large creature walk away from the player
                        // until NotTooClose clears tooClose.
                        Walk(walkSpeed, direction * -1, walkingAudio, true, "Walking");
                    }
                }
                else if (walk)
                {
                    SetBoolAnim("Charging", false);
                    Walk(walkSpeed, direction, walkingAudio, true, "Walking");
                }
                else
                {
                    SetBoolAnim("Charging", false);
                    Walk(0, 0, walkingAudio, false, "Walking");
                }
            }
            else if (size == Size.Medium)
            {
                if (chasePlayer && GameInfo.playerHealth > 0)
                {
                    Walk(chaseSpeed, direction, walkingAudio, true, "Walking");
                }
                else if (walk)
                {
                    Walk(walkSpeed, direction, walkingAudio, true, "Walking");
                }
                else
                {
                    Walk(0, 0, walkingAudio, false, "Walking");
                }
            }
            else if (size == Size.Small)
            {
                if (chasePlayer && GameInfo.playerHealth > 0)
                {
                    Walk(chaseSpeed, direction, walkingAudio, true, "Hopping");
                }
                else if (walk)
                {
                    Walk(walkSpeed, direction, walkingAudio, true, "Hopping");
                }
                else
                {
                    Walk(0, 0, walkingAudio, false, "Hopping");
                }
            }


            FlipWork();
        }
    }

    private void Jump()
    {
        if (size == Size.Small)
        {
            // Only a Small creature that is moving gets an upward push; the reschedule below runs
            // regardless, so the timer keeps going.
            if (walk || chasePlayer)
            {
                if (health > 0)
                {
                    rigidbody2d.AddForce(new Vector2(0, CRandom.Range(300f, 600f)));
                }
            }
        }
        Invoke("Jump", CRandom.Range(0.75f, 2));
    }

    protected override void GiveDamage()
    {
        base.GiveDamage();
        tooClose = true;
    }

    protected override void ResetAttack()
    {
        base.ResetAttack();
        Invoke("NotTooClose", CRandom.Range(2f, 5f));
    }

    public override void TakeDamage(int amount)
    {
        if (size == Size.Large)
        {
            // A Large creature only takes damage when its facing differs from the player's; other
            // hits are dropped.
            if (facingRight != GameInfo.playerScript.FacingRight)
            {
                Walk(0, 0, walkingAudio, false, "Walking");
                base.TakeDamage(amount);
            }
        }
        else
        {
            if (size == Size.Medium)
            {
                Walk(0, 0, walkingAudio, false, "Walking");
            }
            else
            {
                Walk(0, 0, walkingAudio, false, "Hopping");
            }
            base.TakeDamage(amount);
        }
    }

    protected override void Die()
    {
        if (size != Size.Small)
        {
            // The loop bound is re-rolled on every pass, so the drop count is not a single draw.
            for (int i = 0; i < CRandom.Range(1, 5); i++)
            {
                DropItem(1, 1, 297);
            }
            if (CRandom.Boolean(1, 3))
            {
                DropItem(1, 1, 299);
            }
        }
        base.Die();
    }

    void NotTooClose()
    {
        tooClose = false;
    }

    void RandomStuff()
    {
        if (!chasePlayer)
        {
            // Wander choices are only rerolled while not chasing, so they never override the chase
            // direction.
            walk = ExtraFunctions.RandomValue(1, 3);
            direction = ExtraFunctions.RandomInt(-1, 1);
        }

        if (ExtraFunctions.RandomValue(1, 2))
        {
            this.PlayAudio(ClipType.Regular);
        }


        Invoke("RandomStuff", CRandom.Range(2, 6f));
    }
}

/*
 * Controls a ranged enemy that keeps away from the player. PhysicsUpdate every 0.1 s sets
 * tooClose, and FixedUpdate starts the Walking animation when the slime should move. MoveSludge
 * applies an impulse away from the player, or back inward once the slime leaves its x bounds.
 * While the player is outside the flee radius, Attack proceeds and GiveDamage throws a slime ball.
 * Randomize periodically rerolls walking, speed and flee radius.
 */
using UnityEngine;

public class Slime : Creature
{
    public GameObject slimeBall;

    [SerializeField] private bool walk;
    [SerializeField] private bool tooClose;
    [SerializeField] private bool goBack;

    public Vector2 bounds = new Vector2(1799, 1870.2f);
    public Vector2 randomWalkSpeed = new Vector2(100, 150);
    public Vector2 randomFleeRadius = new Vector2(12, 16);
    [SerializeField] private float walkSpeed = 125;
    [SerializeField] private float fleeRadius = 11.5f;

    protected override void Awake()
    {
        base.Awake();
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
        InvokeRepeating("Randomize", CRandom.Range(2f, 5f), CRandom.Range(2f, 5f));
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        tooClose = ExtraFunctions.Overlap(PlayerPos, Position, fleeRadius);
    }

    bool inBounds
    {
        get
        {
            // Bounds are compared against local x, e.g. 1799 < x < 1870.2.
            return localPosition.x > bounds.x && localPosition.x < bounds.y;
        }
    }

    int boundsDirection
    {
        get
        {
            // Within 3 units of an edge this points inward; outside the bounds the same tests
            // hold, so it returns 1 left of the range and -1 right of it.
            if (localPosition.x < bounds.x + 3f)
            {
                return 1;
            }

            if (localPosition.x > bounds.y - 3f)
            {
                return -1;
            }

            return 0;
        }
    }

    void FixedUpdate()
    {
        if (health <= 0 || playerHealth <= 0)
        {
            return;
        }

        if ((tooClose && !attacking) || (walk && !attacking))
        {
            SetBoolAnim("Walking", true);
            // walk is consumed here, so one Randomize roll starts one walking animation.
            walk = false;
        }

        if (!attacking)
        {
            FlipWork();
        }
    }

    void MoveSludge()
    {
        int direction = 0;

        // Leaving the bounds sets goBack for 3 s, during which the slime moves toward its range
        // instead of fleeing.
        if (inBounds && !goBack)
        {
            direction = ExtraFunctions.FindDirection(Position, PlayerPos) * -1;
        }
        else
        {
            direction = boundsDirection;
            if (!goBack)
            {
                Invoke("ResetGoBack", 3);
                goBack = true;
            }
        }

        this.PlayAudio(ClipType.Regular);
        rigidbody2d.AddForce(new Vector2(walkSpeed * direction, 0), ForceMode2D.Impulse);
    }

    protected override void Attack()
    {
        if (!tooClose)
        {
            base.Attack();

            if ((PlayerPos.x > Position.x) && !facingRight)
            {
                this.Flip();
            }
            else if ((PlayerPos.x < Position.x) && facingRight)
            {
                this.Flip();
            }
        }
    }

    protected override void GiveDamage()
    {
        Rigidbody2D ballInstance = ((GameObject)Extras.InstantiateObject(slimeBall, new Vector2(transform.position.x, transform.position.y + 0.5f), Quaternion.identity, true)).GetComponent<Rigidbody2D>();
        int direction = 1;
        if (PlayerPos.x < Position.x)
        {
            direction = -1;
        }

        // The ball flies toward the player at 16 to 26 horizontally and 8 to 14 upward.
        ballInstance.velocity = new Vector2(CRandom.Range(16f, 26f) * direction, CRandom.Range(8f, 14f));
    }

    public override void TakeDamage(int amount)
    {
        // With SlimersBlade active and the player within 50 units, any hit becomes 999 damage.
        if (PlayerItemsManager.IsItemActive(VelsaVel.EasyInventory.ItemNameID.SlimersBlade) && CMath.Overlap(Position, PlayerPos, 50))
        {
            amount = 999;
        }


        base.TakeDamage(amount);
    }

    void ResetGoBack()
    {
        goBack = false;
    }

    void Randomize()
    {
        walk = walk.Randomize(1, 3);

        if (CRandom.Bool)
        {
            this.PlayAudio(ClipType.Regular);
        }

        walkSpeed = CRandom.Range(randomWalkSpeed);
        fleeRadius = CRandom.Range(randomFleeRadius);
    }
}

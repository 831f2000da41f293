/*
 * Drives a swimming creature that roams between editor-placed points. It chases the player when
 * the player is within followRange + 4 and fully in water. Awake swaps its colliders for a trigger
 * box and starts three repeating timers. RandomStuff picks a random point index. PhysicsCheck sets
 * targetPos to the player or that point. GetCords turns targetPos into a per-axis direction of -1,
 * 0 or 1. FixedUpdate eases velocity toward that direction, and Update rotates the body to match
 * its velocity and flips its y scale in certain angle bands. Die makes the body rise on layer 28,
 * and Respawn returns it to zero gravity on layer 19.
 */
using VelsaVel.Utilities;
using System.Collections.Generic;
using UnityEngine;

public class Piranha : BaseCreature
{
    private Vector2 direction;
    private Vector3 originalPosition;
    private bool followPlayer;

    [SerializeField] protected bool facingUp;
    [SerializeField] protected float maxSpeed = 5f;
    [SerializeField] protected float turnSpeed = 4f;
    [SerializeField] protected float followRange = 15f;

    [SerializeField] protected Vector2 targetPos;
    [SerializeField] protected Vector2 randomPointTime = new Vector2(3, 6);
    private int randomPoint;

    /// <summary>
    /// PhysicsCheck indexes into this list, so a piranha needs at least one point at runtime.
    /// </summary>
    [SerializeField] internal List<Vector2> points = new List<Vector2>();

    #region specialFunctions

    protected void AddPoint()
    {
        EditorUndo.RecordUndo(this, "Added a point to " + gameObject.name);
        // Records the creature's current position as a new waypoint, with an undo step.
        points.Add(position);
    }

    /// <summary>
    /// Copies waypoints and settings from a PiranhaController on the parent, so the parent must
    /// have one. It then resets the local transform, moves this object up one hierarchy level and
    /// gives it a new identifier value.
    /// </summary>
    protected void TryPortLegacy()
    {
        EditorUndo.RecordUndo(this, "Ported from legacy creature.");
        PiranhaController pc = transform.parent.GetComponent<PiranhaController>();

        points.Clear();

        // Each Vector3 point converts to a Vector2, dropping z.
        foreach (Vector3 point in pc.points)
        {
            points.Add(point);
        }

        maxSpeed = pc.maxSpeed;
        turnSpeed = pc.turnSpeed;
        randomPointTime = pc.randomPointTime;
        followRange = pc.followRange;

        EditorUndo.RecordUndo(transform, "Ported from legacy creature.");
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        currentDirection = pc.facingRight ? Direction2D.Right : Direction2D.Left;
        // Reparenting happens only after everything needed has been read from pc and the local
        // transform has been reset.
        transform.parent = transform.parent.parent;

        GetComponent<UniqueIdentifier>().GenerateNewValue();
    }




    #endregion

    protected override void Awake()
    {
        base.Awake();
        // Removes the player-collision ignorer and every circle collider, then relies on a single
        // trigger box on layer 0.
        Destroy(GetComponent<IgnoreCollisionPlayer>());

        foreach (CircleCollider2D circle in GetComponents<CircleCollider2D>())
        {
            if (circle != null) Destroy(circle);
        }

        gameObject.layer = 0;
        gameObject.AddComponent<BoxCollider2D>().isTrigger = true;

        targetPos = GameInfo.player.transform.position;
        originalPosition = transform.position;
        // The layer is forced back to 0 at 1 s. At 2 s gravity is zeroed and the body moves to
        // layer 19, the same state Respawn restores.
        Invoke("FixLayer", 1f);
        Invoke("LateFixLayer", 2);

        // The interval is rolled once here, so each piranha repicks its waypoint at its own fixed
        // period. The first pick at 0 s comes before PhysicsCheck first reads the index at 0.1 s.
        InvokeRepeating("RandomStuff", 0, CRandom.Range(randomPointTime.x, randomPointTime.y));
        InvokeRepeating("PhysicsCheck", 0.1f, 0.1f);
        InvokeRepeating("GetCords", 0.5f, 0.5f);
    }

    protected void FixLayer()
    {
        gameObject.layer = 0;
    }

    protected void LateFixLayer()
    {
        Gravity(0f);
        gameObject.layer = 19;
    }

    protected void GetCords()
    {

        // The Vector2 widens to Vector3, so the position overload is used. Each axis comes back as
        // -1, 0 or 1; for example, a piranha at (0, 0) with target (3, -2) gets (1, -1).
        direction = (Vector2)Move(targetPos);

    }

    public void Gravity(float newGrav)
    {
        rigidbody.gravityScale = newGrav;
    }
    public void Velocity(Vector2 newVelocity)
    {
        rigidbody.velocity = newVelocity;
    }

    protected void RandomStuff()
    {
        randomPoint = CRandom.Range(0, points.Count);
    }

    protected void PhysicsCheck()
    {
        // The chase test uses followRange plus 4 units, not followRange itself.
        followPlayer = CMath.Overlap(transform.position, GameInfo.playerPos, followRange + 4);
        // The piranha goes after the player only when the player is fully in water; otherwise it
        // heads for its current waypoint.
        if (followPlayer && GameInfo.playerScript.fullyInWater) targetPos = GameInfo.playerPos;
        else targetPos = points[randomPoint];

    }

    protected void FixedUpdate()
    {
        if (allowed)
        {
            // Both living branches call Swim, so following changes only targetPos, not how it
            // moves. While dead, velocity is zeroed each physics step.
            if (followPlayer && health > 0f)
            {
                Swim();
            }
            else
            {
                if (health > 0f && allowed)
                {
                    Swim();
                }
                else
                {
                    if (allowed)
                    {
                        rigidbody.velocity = new Vector2(0f, 0f);
                    }
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        if (health > 0f)
        {
            Vector2 velocity = rigidbody.velocity;

            if (velocity != Vector2.zero)
            {
                // Converts velocity to a heading in degrees; for example, a velocity of (0, 1)
                // gives 90°.
                float spawnAngle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(spawnAngle, Vector3.forward);
            }

            Vector3 rot = transform.rotation.eulerAngles;

            // eulerAngles.z is in 0–360. Entering the 90–250 band while not flipped flips the
            // body. While flipped, dropping below 120 or rising above 230 flips it back; for
            // example, turning to 180° flips it, and turning back to 60° undoes it.
            if (rot.z < 250f && rot.z > 90f && !facingUp)
            {
                facingUp = true;
                FlipVertical();
            }

            if (rot.z < 120f && facingUp)
            {
                facingUp = false;
                FlipVertical();
            }

            if (rot.z > 230f && facingUp)
            {
                facingUp = false;
                FlipVertical();
            }
        }
    }

    protected void FlipVertical()
    {
        // Dead creatures are never flipped, so the orientation at death is kept.
        if (health > 0f)
        {
            Vector3 scale = transform.localScale;
            scale.y *= -1;

            transform.localScale = scale;
        }
    }

    protected void Swim()
    {
        Vector2 vel = rigidbody.velocity;

        // Each fixed step closes 10% of the gap to the target velocity, not scaled by time; for
        // example, from 0 toward 5 it goes 0.5, then 0.95.
        vel.x = Mathf.Lerp(vel.x, maxSpeed * direction.x, 0.1f);
        vel.y = Mathf.Lerp(vel.y, maxSpeed * direction.y, 0.1f);
        rigidbody.velocity = vel;
    }

    /// <summary>
    /// Compares the two positions axis by axis with no dead zone, so only exactly equal coordinates
    /// give 0.
    /// </summary>
    protected Vector3 Move(GameObject whatToFollow)
    {
        Vector2 thisCreature = transform.position;
        Vector2 other = whatToFollow.transform.position;
        Vector3 direction = new Vector2(0, 0);

        if (thisCreature.x > other.x)
        {
            direction.x = -1;
        }
        else if (thisCreature.x < other.x)
        {
            direction.x = 1;
        }
        if (thisCreature.y > other.y)
        {
            direction.y = -1;
        }
        else if (thisCreature.y < other.y)
        {
            direction.y = 1;
        }

        return direction;
    }

    protected Vector3 Move(Vector3 whatToFollow)
    {
        Vector2 thisCreature = transform.position;
        Vector2 other = whatToFollow;
        Vector2 direction = new Vector2(0, 0);

        if (thisCreature.x > other.x)
        {
            direction.x = -1;
        }
        else if (thisCreature.x < other.x)
        {
            direction.x = 1;
        }
        if (thisCreature.y > other.y)
        {
            direction.y = -1;
        }
        else if (thisCreature.y < other.y)
        {
            direction.y = 1;
        }

        return direction;
    }

    protected override void Die(VelsaVel.EasyEntities.DamageType damageType = VelsaVel.EasyEntities.DamageType.Default)
    {
        base.Die(damageType);
        StatsAndAchievements.getInstance.piranhasKilled++;

        // Negative gravity makes the body drift upward, and layer 28 separates it from living
        // creatures.
        Gravity(-.15f);
        Velocity(new Vector2(0, 0));
        gameObject.layer = 28;
    }

    protected override void Respawn()
    {
        base.Respawn();
        // Restores the same gravity and layer that LateFixLayer sets after spawning.
        Gravity(0f);
        gameObject.layer = 19;
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        if (points.Count > 1)
        {
            // Consecutive points are joined in list order; the last point is not joined back to
            // the first.
            for (int i = 0; i < points.Count - 1; i++)
            {
                int next = i + 1;
                Gizmos.color = Color.red;
                Gizmos.DrawLine(points[i], points[next]);
            }
        }
    }
}

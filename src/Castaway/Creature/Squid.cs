/*
 * Drives an anglerfish that patrols only among editor-placed points, picking a new random point
 * whenever it comes within one unit of the current one. GetCords and PhysicsCheck are each called
 * once from Awake and then reschedule themselves with Invoke, every 0.5 s and every 1 s. Swim
 * eases velocity toward the stored direction each physics step, and Update turns and flips the
 * body from its velocity. Attack spawns attackPrefab at the first child. Death hides that child
 * and makes the body rise on layer 28; Respawn shows the child again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Anglerfish : BaseCreature
{
    private Vector2 direction;
    private Vector3 originalPosition;
    private bool followPlayer;

    [SerializeField] protected bool facingUp;
    [SerializeField] protected float maxSpeed = 5f;
    [SerializeField] protected float turnSpeed = 4f;

    [SerializeField] protected Vector2 targetPos;
    [SerializeField] protected Vector2 randomPointTime = new Vector2(3, 6);
    private int randomPoint;

    /// <summary>
    /// Awake and PhysicsCheck index into this list, so at least one point is required.
    /// </summary>
    [SerializeField] internal List<Vector2> points = new List<Vector2>();

    #region specialFunctions

    protected void AddPoint()
    {
        VelsaVel.Utilities.EditorUndo.RecordUndo(this, "Added a point to " + gameObject.name);
        points.Add(position);
    }

    /// <summary>
    /// Works like the piranha port: it copies points and settings from an AnglerFishController on
    /// the parent, reparents upward and makes a new identifier value, but has no follow range to
    /// copy.
    /// </summary>
    protected void TryPortLegacy()
    {
        VelsaVel.Utilities.EditorUndo.RecordUndo(this, "Ported from legacy creature.");
        AnglerFishController ac = transform.parent.GetComponent<AnglerFishController>();

        points.Clear();

        foreach (Vector3 point in ac.points)
        {
            points.Add(point);
        }

        maxSpeed = ac.maxSpeed;
        turnSpeed = ac.turnSpeed;
        randomPointTime = ac.randomPointTime;

        VelsaVel.Utilities.EditorUndo.RecordUndo(transform, "Ported from legacy creature.");
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        currentDirection = ac.facingRight ? Direction2D.Right : Direction2D.Left;
        transform.parent = transform.parent.parent;

        GetComponent<UniqueIdentifier>().GenerateNewValue();
    }




    #endregion

    protected override void Awake()
    {
        base.Awake();
        targetPos = GameInfo.playerPos;
        originalPosition = transform.position;
        // The index must be set before PhysicsCheck first reads points[randomPoint] a few lines
        // below.
        randomPoint = CRandom.Range(0, points.Count);
        Gravity(0f);
        gameObject.layer = 19;

        // GetCords runs first, so the first heading points at the player's position read in Awake.
        // PhysicsCheck then switches targetPos to a waypoint, but the heading only follows at the
        // next GetCords 0.5 s later.
        GetCords();
        PhysicsCheck();
        Invoke("FixLayer", 2);
    }

    protected void FixLayer()
    {
        Gravity(0f);
        gameObject.layer = 19;
    }

    protected void GetCords()
    {
        direction = Move(targetPos);
        // The method reschedules itself, so one call keeps the loop alive; any extra call starts a
        // second loop running in parallel.
        Invoke("GetCords", 0.5f);
    }

    protected void Gravity(float newGrav)
    {
        rigidbody.gravityScale = newGrav;
    }

    protected void Velocity(Vector2 newVelocity)
    {
        rigidbody.velocity = newVelocity;
    }

    protected void PhysicsCheck()
    {
        // Being within one unit of the current waypoint counts as reaching it.
        if (ExtraFunctions.Overlap(transform.position, points[randomPoint], 1f))
        {
            // If the reroll lands on the same index, a second roll is taken. That roll can still
            // repeat it, and with one point it always does.
            int relpace = CRandom.Range(0, points.Count);

            if (relpace != randomPoint)
                randomPoint = relpace;
            else
                randomPoint = CRandom.Range(0, points.Count);
        }

        targetPos = points[randomPoint];
        Invoke("PhysicsCheck", 1f);
    }

    protected void FixedUpdate()
    {
        if (allowed)
        {
            if (health > 0f)
            {
                Swim();

            }
            else
            {
                rigidbody.velocity = new Vector2(0f, 0f);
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
                float spawnAngle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(spawnAngle, Vector3.forward);
            }

            Vector3 rot = transform.rotation.eulerAngles;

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
        if (health > 0f)
        {
            Vector3 scale = transform.localScale;
            scale.y *= -1;

            transform.localScale = scale;
        }
    }

    protected void Swim()
    {
        // The lerp factor is the fixed time step; at 0.02 s each step closes 2% of the gap, which
        // is much slower than the piranha's 10%.
        rigidbody.velocity = Vector2.Lerp(rigidbody.velocity, maxSpeed * direction, Time.fixedDeltaTime);
    }


    [SerializeField, Space(10)] protected GameObject attackPrefab;

    protected override void Attack()
    {
        base.Attack();
        // Spawns the attack at the first child's position, the same child that Die hides.
        PrefabManager.Instantiate(attackPrefab, transform.GetChild(0).position);
    }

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
        // Within half a unit above or below the target, vertical steering stops; for example, y 0
        // with a target y of 0.4 gives direction.y 0.
        if (thisCreature.y > other.y + .5f)
        {
            direction.y = -1;
        }
        else if (thisCreature.y < other.y - .5f)
        {
            direction.y = 1;
        }
        else
        {
            direction.y = 0;
        }

        return (Vector3)direction;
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
        // This uses the same half-unit vertical dead zone as the GameObject overload, and it is
        // the overload GetCords calls.
        if (thisCreature.y > other.y + .5f)
        {
            direction.y = -1;
        }
        else if (thisCreature.y < other.y - .5f)
        {
            direction.y = 1;
        }
        else
        {
            direction.y = 0;
        }

        return direction;
    }

    protected override void Die(VelsaVel.EasyEntities.DamageType damageType = VelsaVel.EasyEntities.DamageType.Default)
    {
        base.Die(damageType);
        transform.GetChild(0).gameObject.SetActive(false);
        // Negative gravity makes the dead body rise, faster than the piranha's -0.15.
        Gravity(-.35f);
        Velocity(new Vector2(0, 0));
        gameObject.layer = 28;
    }

    protected override void Respawn()
    {
        base.Respawn();
        // Shows the first child again, reversing what Die hid.
        transform.GetChild(0).gameObject.SetActive(true);
        Gravity(0f);
        gameObject.layer = 19;
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        if (points.Count > 1)
        {
            // Waypoints are joined in list order as an open path with no closing segment.
            for (int i = 0; i < points.Count - 1; i++)
            {
                int next = i + 1;
                Gizmos.color = Color.red;
                Gizmos.DrawLine(points[i], points[next]);
            }
        }
    }
}

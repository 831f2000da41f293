/*
 * Makes a creature wander among a few random points near where it spawned, and swim toward the
 * player when the player is fully in water and close enough. Two repeating timers drive it:
 * PhysicsCheck picks targetPos every 0.1 s, and GetCoords turns it into a per-axis sign vector in
 * direction every 0.5 s. FixedUpdate then eases the rigidbody velocity toward that vector. A
 * coroutine started in OnEnable moves randomPoint on each time a patrol point is reached, and
 * Update turns the body along its velocity and mirrors it vertically so it is not drawn upside
 * down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Etle : Creature
{
    public float swimSpeed = 5;
    public float followRange = 15;
    /// <summary>
    /// Patrol points are filled once in Awake; SwimPoints and PhysicsCheck index into this list
    /// with randomPoint, which starts at 0.
    /// </summary>
    private List<Vector3> points = new List<Vector3>();

    protected override void Awake()
    {
        base.Awake();
        swimSpeed = CRandom.RangeS(4f, 5f);
        followRange = CRandom.RangeS(9f, 11f);
        points.Clear();
        // The bound is redrawn on every pass, so the point count comes from several draws rather
        // than one.
        for(int i = 0; i < CRandom.RangeS(3, 6); i++)
        {
            // Each point lies within 2 units of the spawn position on both axes, with z set to 0.
            points.Add(new Vector3(transform.position.x + CRandom.Range(-2f, 2f), transform.position.y + CRandom.Range(-2f, 2f), 0));
        }
        targetPos = points.RandomItem();
        // GetCoords runs every 0.5 s while targetPos can change every 0.1 s, so the heading can
        // lag the target by up to half a second.
        InvokeRepeating("GetCoords", 0.5f, 0.5f);
        InvokeRepeating("PhysicsCheck", 0.1f, 0.1f);
    }

    public bool facingUp;
    private Vector2 direction;
    private Vector3 targetPos;


    private void OnEnable()
    {
        StartCoroutine(SwimPoints());
    }

    private void GetCoords()
    {
        direction = GetDirection(targetPos);
    }

    private int randomPoint;
    private IEnumerator SwimPoints()
    {
        // Waits one frame at a time until the body is within 0.25 of the current patrol point.
        while (!CMath.Overlap(Position, (Vector2)points[randomPoint], 0.25f))
        {
            yield return null;
        }
        RandomizePoint();
        // Starts a fresh coroutine for the next point; this one then ends.
        StartCoroutine(SwimPoints());
    }

    private void RandomizePoint()
    {
        // The new index may equal the old one, in which case the same point is chosen again.
        randomPoint = CRandom.Range(0, points.Count);
    }

    private void PhysicsCheck()
    {
        // Chasing needs both conditions; otherwise the target falls back to the current patrol
        // point on the next 0.1 s check.
        if (GameInfo.playerScript.fullyInWater && CMath.Overlap((Vector2)transform.position, GameInfo.playerPos, followRange))
        {
            targetPos = GameInfo.playerPos;
            return;
        }
        targetPos = points[randomPoint];
    }

    protected override void Update()
    {
        base.Update();
        if (health > 0)
        {
            Vector2 velocity = rigidbody2d.velocity;
            if (velocity != Vector2.zero)
            {
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            var rotation = transform.rotation.eulerAngles;
            // Rotation z runs from 0 to 360, so moving left gives about 180 and moving straight
            // down about 270. Example: at z 180 with facingUp false the y scale is mirrored, and
            // once z drops to 20 the second check mirrors it back.
            if (rotation.z < 250 && rotation.z > 90 && facingUp == false)
            {
                facingUp = true;
                FlipVertical();
            }
            if (rotation.z < 120 && facingUp == true)
            {
                facingUp = false;
                FlipVertical();
            }
            if (rotation.z > 230 && facingUp == true)
            {
                facingUp = false;
                FlipVertical();
            }
        }
    }

    private void FixedUpdate()
    {
        if (allowed)
        {
            if (health > 0)
            {
                if (!rigidbody2d.simulated)
                {
                    rigidbody2d.simulated = true;
                }
                Swim();
            }
            else
            {
                if (rigidbody2d.simulated)
                {
                    rigidbody2d.simulated = false;
                }
                // Once dead, physics simulation is switched off and the body drifts upward at 0.1
                // units per second in world space.
                transform.Translate(new Vector2(0, 0.1f) * Time.fixedDeltaTime, Space.World);
            }
        }
    }

    protected override void Die()
    {
        // The kill counter only grows while that item is active, and it is counted before the base
        // death logic runs.
        if(PlayerItemsManager.IsItemActive(VelsaVel.EasyInventory.ItemNameID.BeeBlade))
        {
            StatsAndAchievements.getInstance.etlesKilled++;
        }
        base.Die();
    }

    private void FlipVertical()
    {
        if (health > 0)
        {
            Vector3 theScale = transform.localScale;
            theScale.y *= -1;
            transform.localScale = theScale;
        }
    }

    private void Swim()
    {
        if (health <= 0)
            return;
        Vector2 velocity = rigidbody2d.velocity;
        // Each physics step closes 10% of the gap to the target velocity; with swimSpeed 4 and
        // direction (1,-1) the goal is (4,-4).
        velocity.x = Mathf.Lerp(velocity.x, swimSpeed * direction.x, 0.1f);
        velocity.y = Mathf.Lerp(velocity.y, swimSpeed * direction.y, 0.1f);
        rigidbody2d.velocity = velocity;
    }

    private Vector3 GetDirection(Vector3 whatToFollow)
    {
        Vector2 thisPos = transform.position;
        Vector2 moveTo = whatToFollow;
        Vector2 xDirection = new Vector2(0, 0);

        // Each axis becomes -1, 0 or 1 on its own, so the result is not normalised; self at (0,0)
        // and target at (3,-1) gives (1,-1).
        if (thisPos.x > moveTo.x)
        {
            xDirection.x = -1;
        }
        else if (thisPos.x < moveTo.x)
        {
            xDirection.x = 1;
        }

        if (thisPos.y > moveTo.y)
        {
            xDirection.y = -1;
        }
        else if (thisPos.y < moveTo.y)
        {
            xDirection.y = 1;
        }
        return xDirection;
    }
}

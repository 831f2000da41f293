/*
 * Runs a small swimming creature that is launched with a random velocity and, after a short delay,
 * patrols random points scattered around where the player stood when it spawned. It swims at the
 * player instead when they are fully in water and within followRange. PhysicsCheck picks targetPos
 * every 0.1 s, GetCoords turns it into a sign vector every 0.5 s, and FixedUpdate eases velocity
 * toward that vector. The SwimPoints coroutine advances the patrol point, and Update aligns the
 * body with its velocity and mirrors it vertically when it heads left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniJellyfish : Creature {

    public float swimSpeed = 3.5f;
    public float followRange = 8;
    private List<Vector3> points = new List<Vector3>();

    protected override void Awake()
    {
        base.Awake();
        swimSpeed = CRandom.RangeS(3f, 4f);
        followRange = CRandom.RangeS(7f, 9f);
        points.Clear();
        // The bound is redrawn on every pass of the loop.
        for (int i = 0; i < CRandom.RangeS(3, 6); i++)
        {
            // Points are placed within 2 units of the player's position at spawn, not around the
            // jellyfish's own position.
            points.Add(new Vector3(PlayerPos.x + CRandom.Range(-2f, 2f), PlayerPos.y + CRandom.Range(-2f, 2f), 0));
        }
        targetPos = points.RandomItem();
        // Launch velocity has x from -20 to 20 and y from -10 to 8; Swim does not run until
        // swimAllowed is set 0.8 to 1.3 s later.
        rigidbody2d.velocity = new Vector2((float)CRandom.RangeS(-20, 20), (float)CRandom.RangeS(-10, 8));
        Invoke("SwimAllowed", CRandom.RangeS(0.8f, 1.3f));
        InvokeRepeating("GetCoords", 0.5f, 0.5f);
        InvokeRepeating("PhysicsCheck", 0.1f, 0.1f);
    }

    public bool facingUp;
    private bool swimAllowed;
    private Vector2 direction;
    private Vector3 targetPos;

    private void OnEnable()
    {
        StartCoroutine(SwimPoints());
    }

    private void SwimAllowed()
    {
        swimAllowed = true;
    }

    private void GetCoords()
    {
        direction = GetDirection(targetPos);
    }

    private int randomPoint;
    private IEnumerator SwimPoints()
    {
        // Waits frame by frame until within 0.25 of the chosen point, then picks a new index,
        // which may be the same, and restarts itself.
        while (!CMath.Overlap(Position, (Vector2)points[randomPoint], 0.25f))
        {
            yield return null;
        }
        randomPoint = CRandom.Range(0, points.Count);
        StartCoroutine(SwimPoints());
    }

    private void PhysicsCheck()
    {
        if(GameInfo.playerScript.fullyInWater && CMath.Overlap((Vector2)transform.position, GameInfo.playerPos, followRange))
        {
            targetPos = GameInfo.playerPos;
            return;
        }
        // Without both conditions, the target returns to the current patrol point.
        targetPos = points[randomPoint];        
    }

    void FixedUpdate()
    {
        if (allowed && swimAllowed)
        {
            if (health > 0)
            {
                Swim();
            }
            else
            {
                // A dead jellyfish rises at a fixed 0.25 units per second while the rigidbody
                // stays simulated.
                rigidbody2d.velocity = new Vector2(0, 0.25f);
            }
        }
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
            if (rotation.z < 250 && rotation.z > 90 && facingUp == false)
            {
                facingUp = true;
                FlipVertical();
            }
            // Heading right (z under 120) or down-right (z over 230) undoes the mirror; at z 300
            // with facingUp true the y scale flips back.
            if(rotation.z < 120 || rotation.z > 230)
            {
                if (facingUp == true)
                {
                    facingUp = false;
                    FlipVertical();
                }
            } 
        }
    }

    private void FlipVertical()
    {
        if (health > 0)
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * -1, transform.localScale.z);
        }
    }

    private void Swim()
    {
        if (health <= 0)
            return;
        Vector2 velocity = rigidbody2d.velocity;
        // Closes 10% of the gap each step; swimSpeed 3.5 and direction (-1,0) aim for (-3.5,0).
        velocity.x = Mathf.Lerp(velocity.x, swimSpeed * direction.x, 0.1f);
        velocity.y = Mathf.Lerp(velocity.y, swimSpeed * direction.y, 0.1f);
        rigidbody2d.velocity = velocity;
    }

    private Vector3 GetDirection(Vector3 whatToFollow)
    {
        Vector2 thisPos = transform.position;
        Vector2 moveTo = whatToFollow;
        Vector2 xDirection = new Vector2(0, 0);

        // Per-axis sign, not normalised, so the target speed on a diagonal is larger than along
        // one axis.
        if (thisPos.x > moveTo.x)
        {
            xDirection.x = -1;
        }
        else if(thisPos.x < moveTo.x)
        {
            xDirection.x = 1;
        }

        if (thisPos.y > moveTo.y)
        {
            xDirection.y = -1;
        }
        else if(thisPos.y < moveTo.y)
        {
            xDirection.y = 1;
        }
        return xDirection;
    }
}

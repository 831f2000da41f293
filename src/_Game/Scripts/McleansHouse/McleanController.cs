/*
 * Walks a character along two waypoint lists, one toward the airship and one toward the house,
 * through a single MEC coroutine handle. WalkToLocation starts or replaces WalkToLocationWork.
 * That coroutine sets direction for FixedUpdate until the waypoint is reached, opens doors at
 * fixed waypoints, advances with NextPoint and restarts itself. Reaching the house end sends the
 * character back toward the airship, and reaching the airship end parents it into the airship.
 * Triggers named "Mclean Jump: ..." and "IgnoreFloor: ..." drive jumps and floor collision along
 * the way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using VelsaVel.Utilities;

[AddComponentMenu("Creatures/Mclean Controller", 1)]
public class McleanController : Creature
{
    public static McleanController instance;
    public float walkSpeed = 5;

    [HideInInspector] public List<Vector2> toAirshipWaypoints = new List<Vector2>();
    [HideInInspector] public List<Vector2> toHouseWaypoints = new List<Vector2>();

    public GameObject walkAudio;

    public bool grounded;

    public GameObject groundCheck;
    public LayerMask ground;

    public SwitchScene insideDoor, outsideDoor;
    public Collider2D houseFloor;

    public Vector2 currentWaypoint;
    Mclean dialogue;

    public int direction;

    public float jumpTimer;
    public bool ignoring;

    CoroutineHandle moveToLocationHandle;

    protected override void Awake()
    {
        base.Awake();

        instance = this;
        dialogue = GetComponent<Mclean>();
        // One second after Awake, resumes whichever route list contains currentWaypoint. A point
        // in both lists starts both routes, and the house route overwrites the airship one.
        Invoke(nameof(MoveCheck), 1);
        InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        grounded = Physics2D.OverlapCircle(groundCheck.transform.position, 0.8f, ground);
        SetBoolAnim("Grounded", grounded);
    }

    void MoveCheck()
    {
        if (currentWaypoint.EqualsAny(toAirshipWaypoints.ToArray()))
        {
            WalkToLocation(Location.Airship);
        }

        if (currentWaypoint.EqualsAny(toHouseWaypoints.ToArray()))
        {
            WalkToLocation(Location.McleansHouse);
        }
    }

    void FixedUpdate()
    {
        if (allowed && direction != 0 && grounded)
        {
            Walk(walkSpeed, direction, walkAudio, true, "Walking");
            FlipWork();
        }
        else
        {
            Walk(walkSpeed, direction, walkAudio, false, "Walking");
        }
    }
    protected override void Update()
    {
        base.Update();
        // 1 / (1 / deltaTime) equals deltaTime, so jumpTimer counts the seconds since the last
        // jump.
        jumpTimer += 1 / (1 / Time.deltaTime);
    }

    public void Jump(Vector2 force)
    {
        // A jump needs ground contact and at least 0.33 s since the previous one; the force is
        // applied as an impulse.
        if (!grounded || jumpTimer < 0.33f) return;
        jumpTimer = 0;

        rigidbody2d.AddForce(force, ForceMode2D.Impulse);
        audioSource.Play();
    }

    void WalkToLocation(Location setOfWaypoints)
    {
        // Overwrite kills any running route coroutine before starting the new one, so only one
        // route is walked at a time.
        moveToLocationHandle = Timing.RunCoroutineSingleton(WalkToLocationWork(setOfWaypoints), moveToLocationHandle, SingletonBehavior.Overwrite);
    }

    IEnumerator<float> WalkToLocationWork(Location setOfWaypoints)
    {
        // A zero waypoint is treated as unset, so the first point of the chosen list is used; the
        // house route also waits one second first.
        if(currentWaypoint == Vector2.zero)
        {
            if(setOfWaypoints == Location.Airship)
            {
                currentWaypoint = toAirshipWaypoints[0];
            }
            else if(setOfWaypoints == Location.McleansHouse)
            {
                currentWaypoint = toHouseWaypoints[0];
                yield return Timing.WaitForSeconds(1);
            }
        }

        float elapsedTime = 0;

        // Loops each frame until the x component of ExtraFunctions.Difference drops to 0.8 or
        // less. After 30 seconds on one waypoint, the position is also moved straight toward it at
        // 20 units per second, so a blocked walk still arrives.
        while (ExtraFunctions.Difference(transform.position, currentWaypoint).x > 0.8f)
        {
            allowed = true;
            direction = ExtraFunctions.FindDirection(transform.position, currentWaypoint);

            if(elapsedTime >= 30)
            {
                transform.position = Vector2.MoveTowards(transform.position, currentWaypoint, Time.deltaTime * 20);
            }

            elapsedTime += Time.deltaTime;
            yield return Timing.WaitForOneFrame;
        }
        // Door waypoints are fixed by index, so the airship list needs at least two points and the
        // house list at least six. The house door also disables floor collision before it opens.
        if(currentWaypoint == toAirshipWaypoints[1] && ExtraFunctions.Overlap(transform.position, currentWaypoint, 0.8f))
        {
            direction = 0;

            insideDoor.OpenDoor(gameObject);
            yield return Timing.WaitForSeconds(1);
        }

        if(currentWaypoint == toHouseWaypoints[5] && ExtraFunctions.Overlap(transform.position, currentWaypoint, 0.8f))
        {
            direction = 0;

            IgnoreFloor(true);
            outsideDoor.OpenDoor(gameObject);
            yield return Timing.WaitForSeconds(1);
        }

        NextPoint(setOfWaypoints);

        // After the last point, NextPoint sets currentWaypoint to the current position, so this
        // overlap test ends the route; otherwise the coroutine restarts for the next point.
        if(!ExtraFunctions.Overlap(transform.position, currentWaypoint, 0.8f))
        {
            WalkToLocation(setOfWaypoints);
        }
        else
        {
            if (setOfWaypoints == Location.McleansHouse)
            {
                direction = 0;
                yield return Timing.WaitForSeconds(1);

                dialogue.engineItem.gameObject.SetActive(false);

                yield return Timing.WaitForSeconds(1);

                WalkToLocation(Location.Airship);
            }

            if(setOfWaypoints == Location.Airship)
            {
                direction = 0;
                yield return Timing.WaitForSeconds(1);

                GoInShip();

                // A d of -50 becomes 55 and also activates the airship engine; any other value
                // becomes 40.
                if(dialogue.d == -50)
                {
                    dialogue.d = 55;
                    dialogue.airshipEngine.SetActive(true);
                }
                else
                {
                    dialogue.d = 40;
                }
            }

            allowed = false;
        }
    }

    public void GoInShip()
    {
        spriteRenderer.sortingLayerName = "Room";
        spriteRenderer.sortingOrder = 4;

        rigidbody2d.bodyType = RigidbodyType2D.Static;

        gameObject.SetParent(dialogue.airship);

        transform.localPosition = new Vector2(0.14f, 2.72f);
    }

    public void LeaveShip()
    {
        allowed = false;
        direction = -1;
        spriteRenderer.sortingLayerName = "BackgroundLighting";
        spriteRenderer.sortingOrder = 4;

        rigidbody2d.bodyType = RigidbodyType2D.Dynamic;

        gameObject.SetParent(null);
        // Sets direction -1 with allowed cleared, so FixedUpdate does not walk yet; GoHouse starts
        // the route one second later.
        Invoke(nameof(GoHouse), 1f);
    }

    public void GoHouse()
    {
        WalkToLocation(Location.McleansHouse);
    }

    public void GoAirship()
    {
        WalkToLocation(Location.Airship);
    }

    /// <summary>
    /// Finds currentWaypoint in the chosen list and moves on to the next point. After the last
    /// point it uses the current position, and a point not in the list restarts the route at the
    /// first. For example, with three airship points and currentWaypoint equal to the third,
    /// currentWaypoint becomes transform.position.
    /// </summary>
    void NextPoint(Location setOfWaypoints)
    {
        if (setOfWaypoints == Location.Airship)
        {
            for (int i = 0; i < toAirshipWaypoints.Count; i++)
            {
                if (toAirshipWaypoints[i] == currentWaypoint)
                {
                    if (i + 1 < toAirshipWaypoints.Count)
                    {
                        currentWaypoint = toAirshipWaypoints[i + 1];
                        return;
                    }
                    else
                    {
                        currentWaypoint = transform.position;
                        return;
                    }
                    
                }
            }
            currentWaypoint = toAirshipWaypoints[0];
        }
        else if (setOfWaypoints == Location.McleansHouse)
        {
            for (int i = 0; i < toHouseWaypoints.Count; i++)
            {
                if (toHouseWaypoints[i] == currentWaypoint)
                {
                    if (i + 1 < toHouseWaypoints.Count)
                    {
                        currentWaypoint = toHouseWaypoints[i + 1];
                        return;
                    }
                    else
                    {
                        currentWaypoint = transform.position;
                        return;
                    }
                    
                }
            }
            currentWaypoint = toHouseWaypoints[0];
        }
    }
    
    void IgnoreFloor(bool ignore)
    {
        // Each non-trigger collider of this creature ignores houseFloor, or collides with it
        // again, and ignoring records the state.
        foreach (Collider2D col in colliders)
        {
            if (col != null && !col.isTrigger)
            {
                Physics2D.IgnoreCollision(col, houseFloor, ignore);
            }
        }

        ignoring = ignore;
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);

        if(other.gameObject.layer == 1)
        {
            if (other.gameObject.name.Contains("Mclean Jump"))
            {
                Vector2 force = new Vector2(0, 0);

                if (!other.gameObject.name.Contains(","))
                {
                    // The name "Mclean Jump: 15" gives force (0, 15). For "Mclean Jump: 12,3", the
                    // 12 before the comma becomes y, and after "12," is removed the 3 becomes x.
                    // The values must be integers, or int.Parse throws.
                    force.y = int.Parse(other.gameObject.name.Replace("Mclean Jump: ", ""));
                }
                else
                {
                    string temp = other.gameObject.name.Replace("Mclean Jump: ", "");
                    force.y = int.Parse(temp.Remove(temp.IndexOf(",")));
                    force.x = int.Parse(temp.Replace(force.y.ToString() + ",", ""));
                }

                Jump(force);
            }
            if (other.gameObject.name.Contains("IgnoreFloor: "))
            {
                IgnoreFloor(bool.Parse(other.gameObject.name.Replace("IgnoreFloor: ", "")));
            }
        }
    }
}

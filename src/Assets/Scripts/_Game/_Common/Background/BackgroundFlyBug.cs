/*
 * Makes a background insect drift through a loop of random points scattered around where it
 * spawned. Awake builds the point list asynchronously, adding one point every 10 ms, and applies
 * the speed jitter only after the last point. Meanwhile OnEnable starts the MEC movement coroutine
 * and OnDisable kills it, so movement can begin before the list is full. The IDamageableEntity
 * members return fixed values and do nothing with damage or registration.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;
using VelsaVel.Utilities;
using VelsaVel.EasyEntities;
using System.Threading.Tasks;
using System;

public class BackgroundFlyBug : MonoBehaviour, IDamageableEntity
{
    [SerializeField]
    protected EntityNameID entityNameID = EntityNameID.NULL;

    [Space(6)]
    [SerializeField]
    protected float moveSpeed = 6f;
    [SerializeField]
    protected float senseDistance = 3f;

    [SerializeField, Tooltip("How far can this entity move in any given direction from its start position?")]
    protected float maxFlyRadius = 5f;
    [SerializeField, Tooltip("How many random points will be generated that this entity can move to using the max fly radius?")]
    protected int randomPoints = 5;

    protected List<Vector2> possibleRandomPoints = new List<Vector2>();

    //Methods
    protected void Awake()
    {
        Randomize();
    }
    protected async void Randomize()
    {
        for (int i = 0; i < randomPoints; i++)
        {
            possibleRandomPoints.Add((Vector2)transform.position + RandomExtras.Vector2(maxFlyRadius, maxFlyRadius));
            await Task.Delay(10);
        }
        moveSpeed *= RandomExtras.Range(0.9f, 1.1f);
    }

    protected void OnEnable()
    {
        StartMoving();
    }
    protected void OnDisable()
    {
        StopMoving();
    }

    protected void StartMoving()
    {
        // Overwrite replaces any coroutine still held in moveHandle, so enabling the object again
        // never runs two Move loops at once.
        moveHandle = Timing.RunCoroutineSingleton(Move(), moveHandle, Segment.Update, SingletonBehavior.Overwrite);
    }
    protected void StopMoving()
    {
        Timing.KillCoroutines(moveHandle);
    }
    protected CoroutineHandle moveHandle;

    protected IEnumerator<float> Move()
    {
        // This is a single half-second wait, not a retry loop, which gives Randomize time to add
        // more points.
        if (possibleRandomPoints.IsNullOrEmpty() || possibleRandomPoints.Count < 2)
        {
            yield return Timing.WaitForSeconds(0.5f);
        }
        int pointIndex = UnityEngine.Random.Range(0, possibleRandomPoints.Count);
        // The target starts at the bug's own position, so on the first frame it counts as arrived
        // whenever senseDistance is positive. It then moves straight on to the point after the
        // random start index.
        Vector2 targetPoint = transform.position;
        Vector2 smoothTargetPoint = targetPoint;

        while (true)
        {
            if (((Vector2)transform.position).WithinDistance(targetPoint, senseDistance))
            {
                // Cycles through the list in order: with 5 points, index 4 wraps back to 0.
                pointIndex = pointIndex + 1 < possibleRandomPoints.Count ? pointIndex + 1 : 0;
                targetPoint = possibleRandomPoints[pointIndex];
            }

            // The smoothed target trails the real one, and the real target switches as soon as the
            // bug is within senseDistance, so the bug curves past each point instead of stopping
            // on it. MoveTowards caps each step at moveSpeed times deltaTime.
            smoothTargetPoint = Vector2.Lerp(smoothTargetPoint, targetPoint, moveSpeed * Time.deltaTime);
            transform.position = Vector2.MoveTowards(transform.position, smoothTargetPoint, moveSpeed * Time.deltaTime);

            yield return Timing.WaitForOneFrame;
        }
    }
    protected Vector2 GetRandomPoint()
    {
        Vector2 vector = possibleRandomPoints.RandomItem();
        if (((Vector2)transform.position).WithinDistance(vector, 0.05f))
            return GetRandomPoint();

        return vector;
    }

    //Draw
    protected void OnDrawGizmosSelected()
    {
        Gizmos.color = ColorBank.angryRed;
        Gizmos.DrawWireSphere(transform.position, maxFlyRadius);
    }

    // Entity Handling //
    public GameObject GetGameObject()
    {
        return gameObject;
    }
    public EntityNameID GetEntityNameID()
    {
        return entityNameID;
    }
    public bool IsCombustible()
    {
        return false;
    }
    public float GetCurrentHealth()
    {
        return 1f;
    }
    public float GetMaxHealth()
    {
        return 1f;
    }


    public void TakeDamage(float value, DamageType type)
    {
        // Bugs don't take damage they just fly away
        // So just exit
    }

    public void Register(IDamageableEntity entity)
    {
    }
    public void Deregister(IDamageableEntity entity)
    {
    }
}

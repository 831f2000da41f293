/*
 * Shark that roams between random points inside the scene sprite. It chases the player when they
 * are within followRadius, alive and fully in water, and when a dive is allowed. A PhysicsUpdate
 * every 0.1 s picks the target direction, Update eases the working direction toward it, and
 * FixedUpdate moves along it. Each attack blocks chasing for a random cooldown. Swim speed and
 * follow radius are re-rolled every few seconds.
 */
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.Utilities;
using VelsaVel.EasyInventory;

public class Shark2021 : BaseCreature
{
    [SerializeField]
    protected SpriteRenderer scene;
    [SerializeField]
    protected Vector2 randomSwimSpeed = new Vector2(3f, 5f);
    [SerializeField]
    protected Vector2 randomFollowRadius = new Vector2(20f, 25f);

    protected float swimSpeed = 4f;
    protected float followRadius = 10f;
    protected Vector2 currentPoint;
    protected Vector2 direction;
    protected Vector2 newDirection;
    protected bool diveAllowed = true;

    //Variables
    protected bool IsPlayerInFollowRadius
        => gameObject.Overlap(GameInfo.player, followRadius);
    protected bool IsAtCurrentPoint
        => ((Vector2)transform.position).Overlap(currentPoint, 1.5f);

    //Methods
    protected override void Awake()
    {
        base.Awake();
        currentPoint = GetRandomPoint();
        RandomizeValues();
        InvokeRepeating("PhysicsUpdate", 0f, 0.1f);
    }
    
    protected void PhysicsUpdate()
    {
        if (IsPlayerInFollowRadius && diveAllowed && playerHealth > 0f && GameInfo.playerScript.fullyInWater)
        {
            newDirection = position.FindDirectionVector(playerPosition);
        }
        else if (!IsAtCurrentPoint)
        {
            newDirection = position.FindDirectionVector(currentPoint);
        }
        else
        {
            // Reaching the point only picks a new one; newDirection changes on the next tick.
            currentPoint = GetRandomPoint();
        }
    }
    protected Vector2 GetRandomPoint()
    {
        return scene.RandomPoint();
    }
    protected override void Update()
    {
        base.Update();
        // Smooths direction toward newDirection, so turns spread over several frames instead of
        // snapping every 0.1 s.
        direction = ExtraFunctions.LerpVector(direction, newDirection, Time.deltaTime * 4f, Time.deltaTime * 2f);
    }
    protected void FixedUpdate()
    {
        if (allowed && health > 0f && !attacking)
        {
            if (diveAllowed && IsPlayerInFollowRadius && playerHealth > 0f && GameInfo.playerScript.fullyInWater)
            {
                // Chasing adds 2 to the current swim speed.
                SetMove(swimSpeed + 2f, direction);
                FlipCheck();
            }
            else if (!IsAtCurrentPoint)
            {
                SetMove(swimSpeed, direction);
                FlipCheck();
            }
            else
            {
                Stop();
            }
        }
        else
        {
            Stop();
        }
    }
    
    protected void Stop()
    {
        SetMove(swimSpeed, Vector2.zero, false);
    }

    //Attack
    protected override void Attack()
    {
        if (PlayerInventory.IsEquiped(ItemNameID.TribalMask))
        {
            // With the TribalMask equipped, the attack is skipped and an achievement flag is set,
            // but the dive cooldown below still applies.
            StatsAndAchievements.getInstance.confusedAShark = true;
        }
        else
        {
            base.Attack();
        }
        diveAllowed = false;
        Invoke("ResetDive", CRandom.Range(5, 10));
    }
    protected void ResetDive()
    {
        diveAllowed = true;
    }
    protected void RandomizeValues()
    {
        if (gameObject.activeInHierarchy)
        {
            // The upper bound is raised by 1, so the default (20, 25) is passed as
            // CRandom.Range(20, 26).
            followRadius = CRandom.Range(randomFollowRadius.x, randomFollowRadius.y + 1f);
            swimSpeed = CRandom.Range(randomSwimSpeed.x, randomSwimSpeed.y + 1f);

            Invoke("RandomizeValues", CRandom.Range(2.5f, 3.5f));
        }
        else
        {
            // While the object is inactive, the values stay as they are and the check runs again
            // after 4 s.
            Invoke("RandomizeValues", 4f);
        }
    }

    //Die & Respawn
    protected override void Die(DamageType damageType = DamageType.Default)
    {
        base.Die(damageType);
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        if (transform.localScale.y > 0f)
        {
            // A dead shark is shown upside down by negating its y scale, and a tiny negative
            // gravity lets the body drift upward; Respawn undoes both.
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * -1f, transform.localScale.z);
        }
        rigidbody.gravityScale = -0.001f;
    }
    protected override void Respawn()
    {
        base.Respawn();
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        if (transform.localScale.y < 0f)
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * -1f, transform.localScale.z);
        }
        rigidbody.gravityScale = 0f;
    }
}

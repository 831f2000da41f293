/*
 * Ground spider that walks toward the player only while Overlap places them within followRadius,
 * both are alive, and it is not attacking. Radius and walk speed are drawn once in Awake from the
 * inspector ranges. A PhysicsUpdate every 0.1 s refreshes the follow flag and the direction that
 * FixedUpdate applies.
 */
using UnityEngine;
using VelsaVel.EasyEntities;

public class Spider2021 : BaseCreature
{
    [Space(8)]
    [SerializeField]
    protected Vector2 randomFollowRadius = new Vector2(7f, 11f);
    [SerializeField]
    protected Vector2 randomWalkSpeed = new Vector2(3f, 4.5f);

    protected float followRadius = 9.5f;
    protected float walkSpeed = 4.5f;
    protected bool followPlayer;
    protected int targetDirection;

    //Variables
    protected bool IsMovementAllowed
        => followPlayer && health > 0f && playerHealth > 0f && !attacking;

    //Methods
    protected override void Awake()
    {
        base.Awake();
        followRadius = CRandom.Range(randomFollowRadius);
        walkSpeed = CRandom.Range(randomWalkSpeed);
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }
    protected void PhysicsUpdate()
    {
        followPlayer = position.Overlap(playerPosition, followRadius);
        targetDirection = position.FindDirection(playerPosition);
    }
    protected void FixedUpdate()
    {
        // Called on every step, with IsMovementAllowed passed as the flag, so movement is also
        // switched off when it is not allowed.
        SetHorizontalMove(walkSpeed, targetDirection, IsMovementAllowed);
        if (IsMovementAllowed)
        {
            FlipCheck();
        }
    }
    
    //Die
    protected override void Die(DamageType damageType = DamageType.Default)
    {
        StatsAndAchievements.getInstance.spidersKilled++;
        base.Die(damageType);
    }
    
    //Editor Draw
    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        DrawRadiusGizmo(randomFollowRadius.x, randomFollowRadius.y);
    }
}

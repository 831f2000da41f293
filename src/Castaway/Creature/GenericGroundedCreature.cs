/*
 * Drives a ground creature that walks horizontally toward the player while the player is within
 * its follow radius. Awake rolls the radius and speed once per instance. A repeating PhysicsUpdate
 * every 0.1 s refreshes followPlayer and targetDirection, and FixedUpdate applies them each
 * physics step.
 */
using UnityEngine;

public class GenericGroundedCreature : BaseCreature
{
	[Space(12)]
    [SerializeField, Tooltip("The range of possible radius this creature will follow the player in.")] protected Vector2 randomFollowRadius = new Vector2(7f, 11f);
	protected float followRadius = 9.5f;

    [SerializeField, Tooltip("The range of speed that this creature can move at.")] protected Vector2 randomMoveSpeed = new Vector2(3f, 4.5f);
    protected float moveSpeed = 4.5f;

	protected bool followPlayer;
    protected int targetDirection;
    /// <summary>
    /// Movement requires the player to be near, both creature and player to be alive, and no attack
    /// in progress.
    /// </summary>
    protected  bool IsMovementAllowed => followPlayer && health > 0f && playerHealth > 0f && !attacking;
   
    protected override void Awake()
    {
        base.Awake();

		followRadius = CRandom.Range(randomFollowRadius);
		moveSpeed = CRandom.Range(randomMoveSpeed);

        InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
    }

    protected virtual void PhysicsUpdate()
    {
        followPlayer = ExtraFunctions.Overlap(position, playerPosition, followRadius);
        // The direction is refreshed even when the player is out of range; IsMovementAllowed
        // decides whether it is used.
        targetDirection = ExtraFunctions.FindDirection(position, playerPosition);
    }

    protected virtual void FixedUpdate()
    {
        SetHorizontalMove(moveSpeed, targetDirection, IsMovementAllowed);
        if (IsMovementAllowed) FlipCheck();
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        // Both ends of the range are drawn, because the actual radius is only rolled at runtime.
        DrawRadiusGizmo(randomFollowRadius.x, randomFollowRadius.y);
    }
}

/*
 * Drives a ground creature that paces horizontally inside a strip around its starting x, runs from
 * the player after being hit, and otherwise idles or wanders at random. Awake starts two repeating
 * timers. MovementCalculationUpdate runs each second and chooses moveDirection. Randomize rerolls
 * speed, flee radius and whether to wander. FixedUpdate only applies the chosen direction each
 * physics step. TakeDamage makes the creature scared and restarts a countdown to ForgivePlayer,
 * while Die calls ForgivePlayer at once.
 */
using VelsaVel.Utilities;
using UnityEngine;

public class Boar2021 : BaseCreature
{

	[Space(12)]
	[SerializeField] protected Vector2 moveSpeedRange = new Vector2(3.5f, 5f);
	protected float moveSpeed = 4f;

	[Space(8), SerializeField] protected float fleeSpeedMultiplier = 1.4f;
	[SerializeField] protected Vector2 fleeRadiusRange = new Vector2(12f, 16f);
	protected float fleeRadius = 14f;

	[Space(8), SerializeField, Tooltip("The amount of time in seconds that it will take to no longer be afraid of the player after being attacked.")]
	internal float forgivePlayerTime = 40f;

	[Space(8), SerializeField] internal Vector2 localWalkBounds = new Vector2(-10f, 10f);
	/// <summary>
	/// Holds the strip's world-space minimum x in x and maximum x in y; for example, a start x of
	/// 20 with local bounds (-10, 10) gives (10, 30).
	/// </summary>
	protected Vector2 worldWalkBounds = Vector2.zero; // This IS used to set it up to be set worldWalkBounds to be used relative to world position.

	protected bool randomlyMoving, scaredOfPlayer;
	protected int moveDirection;

	protected bool IsPlayerInFleeRadius => MathExtras.WithinDistance(position, playerPosition, fleeRadius);
	/// <summary>
	/// The comparisons are strict, so standing exactly on an edge counts as out of bounds.
	/// </summary>
	protected bool IsInBounds => position.x > worldWalkBounds.x && position.x < worldWalkBounds.y;

	protected override void Awake()
	{
		base.Awake();
		InvokeRepeating(nameof(MovementCalculationUpdate), 1, 1);
		// The first reroll comes after a random 2–5 s delay; after that it repeats every 6 s.
		InvokeRepeating(nameof(Randomize), CRandom.Range(2f, 5f), 6);
	}

	protected override void InitializeVariables()
	{
		base.InitializeVariables();
		// The strip is fixed at the x where the creature initializes, so later movement never
		// drags the bounds along.
		worldWalkBounds = new Vector2(localWalkBounds.x + position.x, localWalkBounds.y + position.x);
    }

	protected void Randomize()
	{
		// The flee multiplier is applied only here, so after forgiving, the faster speed lasts
		// until the next reroll; for example, the 3.5–5 range becomes 4.9–7 while scared.
		moveSpeed = CRandom.Range(moveSpeedRange) * (scaredOfPlayer ? fleeSpeedMultiplier : 1f);
		fleeRadius = CRandom.Range(fleeRadiusRange);
		randomlyMoving = RandomExtras.Boolean(30);

		if (RandomExtras.Boolean(50)) this.PlayAudio(ClipType.Regular);
    }

	protected void MovementCalculationUpdate()
	{
		// The order of checks sets priority: getting back in bounds beats fleeing, which beats
		// wandering. Heading toward the lower bound leads back inside from either side.
		if (!IsInBounds) moveDirection = MathExtras.GetDirectionTowards2DHorizontal(position.x, worldWalkBounds.x);
		else if (scaredOfPlayer && IsPlayerInFleeRadius) moveDirection = MathExtras.GetDirectionAway2DHorizontal(position, playerPosition);
		else if (randomlyMoving) moveDirection = RandomExtras.RandomItem(-1, 1);
		else moveDirection = 0;
    }

	protected void FixedUpdate()
	{
		if (IsAllowedAndAlive && moveDirection != 0)
		{
			SetHorizontalMove(moveSpeed, moveDirection);
			// FlipCheck runs only while the creature is actually moving.
			FlipCheck();
        }
		else SetHorizontalMove(moveSpeed, moveDirection, false);
    }

    public override void TakeDamage(int amount, VelsaVel.EasyEntities.DamageType type)
    {
        base.TakeDamage(amount, type);

		scaredOfPlayer = true;

		// Direction and speed are recomputed immediately, so fleeing starts on this hit rather
		// than at the next timer tick.
		MovementCalculationUpdate();
		Randomize();

		// Cancelling first means repeated hits restart the full forgivePlayerTime wait instead of
		// queueing several forgives.
		CancelInvoke(nameof(ForgivePlayer));
		Invoke(nameof(ForgivePlayer), forgivePlayerTime);
    }

    protected override void Die(VelsaVel.EasyEntities.DamageType damageType = VelsaVel.EasyEntities.DamageType.Default)
    {
        base.Die(damageType);
		ForgivePlayer();
    }

	protected void ForgivePlayer()
	{
		scaredOfPlayer = false;
	}

	protected override void OnDrawGizmosSelected()
	{
		base.OnDrawGizmosSelected();

		DrawRadiusGizmo(fleeRadiusRange);

        Gizmos.color = Color.blue;
		// In play mode the stored world bounds are drawn. In the editor they are recomputed from
		// the current position, because worldWalkBounds is only set at initialization.
		if (Application.isPlaying) Gizmos.DrawLine(new Vector3(worldWalkBounds.x, position.y), new Vector3(worldWalkBounds.y, position.y));
        else Gizmos.DrawLine(new Vector3(position.x + localWalkBounds.x, position.y), new Vector3(position.x + localWalkBounds.y, position.y));
    }
}

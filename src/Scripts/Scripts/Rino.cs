/*
 * Runs a roaming Creature that wanders inside horizontal bounds and, once angered, charges at or
 * backs away from the player. Two InvokeRepeating timers feed it: PhysicsUpdate recomputes
 * tooClose every 0.1 s, and Randomize every few seconds rerolls walk, direction, speed and
 * chaseFleeRadius. FixedUpdate reads those fields each physics step and chooses to wander, flee,
 * charge or idle. Hurting one Rino angers every Rino under the same root transform, and Forgive
 * calms them all after a random delay.
 */
using UnityEngine;
using System;

public class Rino : Creature
{
	public State playerState;
	public AudioSource walkAudio;
	public AudioSource sprintAudio;
	/// <summary>
	/// x is the lowest allowed local x, and y is the highest.
	/// </summary>
	public Vector2 bounds = new Vector2(1799, 1870.2f);
	public Vector2 randomWalkSpeed = new Vector2(3, 6);
	/// <summary>
	/// Min/max range for chaseFleeRadius, widened by 1.5 in Awake.
	/// </summary>
	public Vector2 randomChaseFleeRadius = new Vector2(9, 14);
	[SerializeField] private float walkSpeed = 4.5f; 
	[SerializeField] private float chaseFleeRadius = 11.5f;
	[SerializeField] private bool walk;
	[SerializeField] private bool tooClose;
	[SerializeField] private int direction;
	[SerializeField] private bool goBack = false;

	protected override void Awake()
	{
		base.Awake();

		// The default 9..14 becomes 13.5..21; the serialized 11.5 stays in use until the first
		// Randomize.
		randomChaseFleeRadius *= 1.5f;

		InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
		// The first delay and the repeat interval are each drawn once, so each instance keeps a
		// fixed rhythm.
		InvokeRepeating("Randomize", CRandom.Range(2f, 5), CRandom.Range(2f, 5));
	}

	protected override void PhysicsUpdate()
	{
		base.PhysicsUpdate();

		// Are we being too close? Then back up.
		if(playerState == State.Angry)
		{
			// Only an angry Rino can be too close; otherwise tooClose stays false.
			tooClose = ExtraFunctions.Overlap(PlayerPos, Position, chaseFleeRadius);
		}
		else
			tooClose = false;
	}

	bool inBounds
	{
		get { return localPosition.x > bounds.x && localPosition.x < bounds.y; }
	}

	int boundsDirection
	{
		get
		{
			// Within 3 units of either edge, this points inward. With bounds (1799, 1870.2), x =
			// 1800 gives 1 and x = 1868 gives -1; anywhere else the current direction is kept.
			if (localPosition.x < bounds.x + 3f)
				return 1;
			else if (localPosition.x > bounds.y - 3f)
				return -1;
			else
				return direction;
		}
	}

	private void FixedUpdate()
	{
		// If either side is dead, it keeps calling Walk with false and turns charging off.
		if(health <= 0 || playerHealth <= 0)
		{
			Walk(walkSpeed, direction, walkAudio.gameObject, false);
			if (sprintAudio != null)
				sprintAudio.gameObject.SetActiveSafe(false);
			SetBoolAnim("Charging", false);
			return;
		}

		if (walk)
		{
			// Wanders when it cannot attack and is not too close, or when it can attack but the
			// player is not a target: outside the radius while angry, or not angry at all.
			// Otherwise it falls through to the flee/charge logic.
			if ((!tooClose && !canAttack) || (canAttack && ((!ExtraFunctions.Overlap(Position, PlayerPos, chaseFleeRadius) && playerState == State.Angry) || playerState != State.Angry)))
			{
				if(!inBounds)
				{
					direction = boundsDirection;
				}
				Walk(walkSpeed, direction, walkAudio.gameObject);
				if (sprintAudio != null)
					sprintAudio.gameObject.SetActiveSafe(false);
				SetBoolAnim("Charging", false);
				FlipWork();
				return;	
			}
		
		}

		if(tooClose)
		{
			if (!canAttack)
			{
				// Flee means heading in the direction opposite the player.
				direction = ExtraFunctions.FindDirection(Position, PlayerPos) * -1;
				// Leaving bounds while fleeing sets goBack for 4 s. During that time the inward
				// direction overrides the flee direction, so it doesn't keep backing out of range.
				if (!inBounds && !goBack)
				{
					goBack = true;
					Invoke("ResetBack", 4);
				}

				if (goBack)
				{
					direction = boundsDirection;
				}
				Walk(walkSpeed + 2.5f, direction, sprintAudio.gameObject, true, "Charging");
				SetBoolAnim("Walking", false);
				walkAudio.gameObject.SetActiveSafe(false);
				FlipWork();
			}
			else if (!attacking)
			{
				// Charges toward the player 2.5 faster than walking, unless an attack is already
				// under way.
				direction = ExtraFunctions.FindDirection(Position, PlayerPos);
				Walk(walkSpeed + 2.5f, direction, sprintAudio.gameObject, true, "Charging");
				SetBoolAnim("Walking", false);
				walkAudio.gameObject.SetActiveSafe(false);
				FlipWork();
			}
			else
			{
				Walk(walkSpeed, direction, walkAudio.gameObject, false);
				if (sprintAudio != null)
					sprintAudio.gameObject.SetActiveSafe(false);
				SetBoolAnim("Charging", false);
			}	
		}
		else
		{
			Walk(walkSpeed, direction, walkAudio.gameObject, false);
			if (sprintAudio != null)
				sprintAudio.gameObject.SetActiveSafe(false);
			SetBoolAnim("Charging", false);
		}
	}

	private void ResetBack()
	{
		goBack = false;
	}

	public override void TakeDamage(int amount)
	{
		// pissed
		foreach(Rino rino in transform.root.GetComponentsInChildren<Rino>(true))
		{
			if(rino != null)
				rino.playerState = State.Angry;
		}

		base.TakeDamage(amount);

		// Cancelling first means each hit pushes forgiveness back to 60–360 s after the latest
		// hit.
		CancelInvoke("Forgive");
		Invoke("Forgive", CRandom.Range(60f, 360f));
	}

	protected override void Die()
	{
		base.Die();
	}

	protected override void Attack()
	{
		if (playerState == State.Angry)
			base.Attack();
		else
			attackTimer = 0;
	}

	private void Forgive()
	{
		foreach (Rino rino in transform.root.GetComponentsInChildren<Rino>(true))
		{
			if (rino != null)
				rino.playerState = State.Neutral;
		}
	}

	private void RandomizeAttack()
	{
		SetIntAnim("Attack Varient", CRandom.Range(1, 3));
	}

	private void Randomize()
	{
		walk = walk.Randomize(1, 3);
		direction = direction.Randomize(-1, 1);

		if (ExtraFunctions.RandomValue(1, 2))
			PlayAudio(ClipType.Regular);

		walkSpeed = CRandom.Range(randomWalkSpeed);
		chaseFleeRadius = CRandom.Range(randomChaseFleeRadius);
	}
}

/*
 * Controls a creature that flees, or optionally follows, the player while staying near horizontal
 * bounds. Repeating timers do the work: Coords picks a direction, PhysicsUpdate updates the flee
 * and too-close states, and JumpCheck adds random hops. FixedUpdate feeds the chosen speed and
 * direction into the base Walk. A state change into fleeing plays a scare sound and a jump. Jumps
 * need ground contact, health above zero and a 0.25 s cooldown.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using VelsaVel.EasyAudio;

public class Gweed : Creature
{
	private bool grounded
	{
		get
		{
			// Counts as grounded only while the feet collider touches the "Locations" layer.
			return this.feet.IsTouchingLayers(LayerMask.GetMask(new string[]
			{
				"Locations"
			}));
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.feet = base.GetComponent<CircleCollider2D>();
		this.fleeRadius = CRandom.Range(this.randomFleeRadius);
		this.walkSpeed = CRandom.Range(this.randomWalkSpeed);
		// The randomized radii form a hysteresis pair: become too close inside about 3–5 units,
		// stop only beyond about 6–8.
		this.radius1 = CRandom.RangeS(3f, 5f);
		this.radius2 = CRandom.RangeS(6f, 8f);
		this.speedDiff = CRandom.RangeS(-2f, 2f);
		base.Invoke("IdleAudio", CRandom.Range(3f, 5f));
		base.InvokeRepeating("Coords", 0.05f, 0.05f);
		base.InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
		base.InvokeRepeating("JumpCheck", CRandom.RangeS(0.3f, 0.4f), CRandom.RangeS(0.3f, 0.4f));
	}

	private void Coords()
	{
		// After leaving the bounds, the direction back in is held for 3 s before player-based
		// steering resumes.
		if (this.gracePeriod)
		{
			return;
		}
		if (this.bounds.Contains(this.Position) || this.followPlayer)
		{
			if (this.followPlayer)
			{
				this.direction = CMath.DirectionX(this.Position, this.playerPos);
				return;
			}
			// Inside the bounds, a non-follower moves directly away from the player on x.
			this.direction = CMath.DirectionX(this.Position, this.playerPos) * -1;
			return;
		}
		else
		{
			this.direction = this.bounds.Direction(this.Position);
			this.gracePeriod = true;
			base.Invoke("NoGrace", 3f);
		}
	}

	private void NoGrace()
	{
		this.gracePeriod = false;
	}

	private void JumpCheck()
	{
		// The chance shrinks as the x difference grows; for example, a difference of 4 gives 10 -
		// 4 = 6.
		int chance = 10 - (int)CMath.Diff(this.Position.x, this.playerPos.x);
		if (this.fleePlayer && CRandom.Boolean(chance, 12))
		{
			this.Jump();
		}
	}

	protected override void PhysicsUpdate()
	{
		base.PhysicsUpdate();
		bool wasFlee = this.fleePlayer;
		this.fleePlayer = this.Position.Overlap(this.playerPos, this.fleeRadius);
		if (this.followPlayer)
		{
			if (!this.tooClose)
			{
				this.tooClose = CMath.Overlap(this.Position, this.playerPos, this.radius1);
			}
			else
			{
				this.tooClose = CMath.Overlap(this.Position, this.playerPos, this.radius2);
			}
		}
		else
		{
			this.tooClose = false;
		}
		// The scare fires only on the transition into fleeing, not on every update while fleeing.
		if (!wasFlee && this.fleePlayer)
		{
			this.Scare();
		}
	}

	private void FixedUpdate()
	{
		if (this.followPlayer)
		{
			// Recomputed every physics step from the previous value. When the gap term hits its
			// cap of 8, speed settles toward 10, because s = 8 + s/5 gives s = 10.
			this.walkSpeed = Mathf.Min(CMath.Diff(Mathf.Abs(this.Position.x) + this.speedDiff, Mathf.Abs(this.playerPos.x)) / 1.5f, 8f) + this.walkSpeed / 5f;
		}
		// Moves actively only while fleeing and both sides are alive. A follower also needs to be
		// outside the too-close range; otherwise the base Walk is called with its flag false.
		if ((!this.tooClose && this.followPlayer) || !this.followPlayer)
		{
			if (this.fleePlayer && this.health > 0 && this.playerHealth > 0)
			{
				base.Walk(this.walkSpeed, this.direction, null, true, "Walking");
				this.FlipWork();
				return;
			}
		}
		base.Walk(this.walkSpeed, this.direction, null, false, "Walking");
	}

	protected void Scare()
	{
		EasyAudioCore.PlayClip(this.scareClip, new float?(0.8f), new VelsaVel.EasyAudio.AudioType?(VelsaVel.EasyAudio.AudioType.Creature), default(float?), default(bool?), default(bool?), null, base.transform, default(Vector3?), default(float?), new float?(120f), new float?(5f), new float?(25f), default(int?), default(float?));
		this.Jump();
	}

	private void Jump()
	{
		// A follower skips jumping while it is moving at 0.5 or faster, or while it is too close.
		if (this.followPlayer && (this.primativeVelocityAbs.x >= 0.5f || this.tooClose))
		{
			return;
		}
		if (this.grounded && this.health > 0 && this.jumpCooled)
		{
			this.jumpAudio.Play();
			// The horizontal push doubles the current x velocity, so running jumps carry further.
			this.rigidbody2d.AddForce(new Vector2(this.rigidbody2d.velocity.x * 2f, this.jumpHeight));
			this.jumpCooled = false;
			base.Invoke("CoolJump", 0.25f);
		}
	}

	private void CoolJump()
	{
		this.jumpCooled = true;
	}

	public void IdleAudio()
	{
		// A 50% chance to play an idle clip, rescheduled every 3–5 s for as long as the object
		// lives.
		if (CRandom.Bool)
		{
			this.PlayAudio(ClipType.Regular);
		}
		base.Invoke("IdleAudio", CRandom.Range(3f, 5f));
	}

	protected override void Die()
	{
		base.Die();
	}

	public Vector2 randomFleeRadius = new Vector2(15f, 17f);

	private float fleeRadius = 16f;

	public Vector2 randomWalkSpeed = new Vector2(5f, 7f);

	private float walkSpeed = 6f;

	public Vector2 randomJumpHeight = new Vector2(400f, 600f);

	private float jumpHeight = 500f;

	public bool followPlayer;

	public Vector2 bounds;

	private bool fleePlayer;

	private int direction;

	private bool jumpCooled = true;

	public AudioSource jumpAudio;

	public AudioClip scareClip;

	private CircleCollider2D feet;

	private bool gracePeriod;

	private bool tooClose;

	private float radius1;

	private float radius2;

	private float speedDiff;
}

/*
 * Spicket creature that rolls its follow radius and walk speed for each instance, then polls the
 * player every 0.1 seconds. PhysicsUpdate sets followPlayer, direction and the Grounded flag, and
 * handles dropping from inverted gravity and jumping. FixedUpdate turns those fields into walking
 * and facing on each physics step.
 */
using UnityEngine;

public class Spicket : Creature
{
	public Vector2 randomFollowRadius = new Vector2(6f, 9f);
	private float followRadius = 7.5f;

	public Vector2 randomWalkSpeed = new Vector2(3f, 5f);
	private float walkSpeed = 4f;

	private bool followPlayer;
	private int direction;

	AudioSource walkingAudio;
	AudioSource jumpAudio;

	/// <summary>
	/// Grounded means the body collider touches any collider on the Locations layer.
	/// </summary>
	bool grounded => bodyColl.IsTouchingLayers(LayerMask.GetMask("Locations"));
	CircleCollider2D bodyColl;

	protected override void Awake()
	{
		base.Awake();
		followRadius = CRandom.Range(randomFollowRadius);
		walkSpeed = CRandom.Range(randomWalkSpeed);

		walkingAudio = transform.GetChild(0).GetComponent<AudioSource>();
		jumpAudio = transform.GetChild(1).GetComponent<AudioSource>();
		bodyColl = GetComponent<CircleCollider2D>();

		InvokeRepeating(nameof(IdleAudio), CRandom.Range(2f, 4f), CRandom.Range(2f, 4f));
		InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
	}

	protected override void PhysicsUpdate()
	{
		if (!gameObject.activeInHierarchy) {
			return;
		}

		base.PhysicsUpdate();
		followPlayer = CMath.Overlap(Position, PlayerPos, followRadius);
		direction = ExtraFunctions.FindDirection(Position, PlayerPos);

		SafeAnimator.SetBool("Grounded", grounded);


		// While gravity is negative, the body is pulled upward. A player inside three quarters of
		// the follow radius (6 for a radius of 8) makes it drop: gravity goes back to 1, and a
		// vertically flipped sprite is turned upright 0.1 seconds later.
		if (followPlayer && CMath.Overlap(Position, PlayerPos, followRadius - followRadius / 4) && rigidbody2d.gravityScale < 0f) {
			jumpAudio.Play();
			if (transform.localScale.y < 0f) {
				Invoke(nameof(FlipVertical), 0.1f);
			}
			rigidbody2d.gravityScale = 1f;
		}

		// Jumps only under normal gravity, when grounded and nearly stopped horizontally (under 2
		// units per second).
		if (followPlayer && grounded && health > 0 && primativeVelocityAbs.x < 2f && rigidbody2d.gravityScale > 0)
		{
			rigidbody2d.AddForce(new Vector2(rigidbody2d.velocity.x, 450f));
			if (jumpAudio.isActiveAndEnabled) {
				jumpAudio.Play();
			}
		}
	}

	protected override void Die()
	{
		StatsAndAchievements.getInstance.spicketsKilled++;
		base.Die();
	}

	void FlipVertical()
	{
		Vector3 theScale = transform.localScale;
		theScale.y *= -1;
		transform.localScale = theScale;
	}

	private void FixedUpdate()
	{
		if (followPlayer && health > 0 && playerHealth > 0 && !attacking) {
			Walk(walkSpeed, direction, walkingAudio.gameObject, true, "Walking");
			FlipWork();
		} else {
			Walk(walkSpeed, direction, walkingAudio.gameObject, false, "Walking");
		}
	}

	void IdleAudio()
	{
		if (health <= 0) {
			return;
		}
		if (ExtraFunctions.RandomValue(1, 2)) {
			PlayAudio(ClipType.Regular);
		}
	}
}

/*
 * Drives a Spicket toward the player and through its attack cycle. Timed loops feed shared fields:
 * GetCords refreshes the horizontal sign FX every 0.5 seconds, PhysicsCheck updates the range,
 * ground and gravity flags every 0.3 seconds, and Update counts attackCooldown up each frame.
 * FixedUpdate reads these fields to start attacks, walk, flip and apply knockback. The trigger
 * callbacks keep inAttackRange current, and Attack and ResetAttack complete the attack that
 * FixedUpdate starts.
 */
using UnityEngine;

public class SpicketController : BaseController
{
	private Rigidbody2D rigidbody2d;
	public float maxSpeed = 3f;
	public int attackDamage = 12;
	public float followRange;
	public float fixGravRadius;
	public bool facingRight;
	public bool Allowed = true;
	public bool Knockback;
	public LayerMask playerLayer;
	public LayerMask ground;
    public GameObject groundCheck;
	public AudioClip[] idleAudio;
	public AudioClip[] attackAudio;
	public AudioSource walkingAudio;
	public AudioSource jumpAudio;

	private float FX;
	private SpicketHealth Health;
	private AudioSource audioSource;
	private Animator anim;
	private float attackCooldown;
    private bool followPlayer;
	private bool inAttackRange;
	private bool fixGrav;
	private bool grounded;
	public bool Attacking;
	private bool jump;
    public GameObject jumpCheck;
	public bool prefab;

    protected override void Start()
	{
		base.Start();
		rigidbody2d = GetComponent<Rigidbody2D>();
		Health = GetComponent<SpicketHealth>();
		anim = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
		walkingAudio = transform.GetChild(0).GetComponent<AudioSource>();
		jumpAudio = transform.GetChild(1).GetComponent<AudioSource>();

		walkingAudio.enabled = false;

		GetCords();

		InvokeRepeating(nameof(PhysicsCheck), 0f, 0.3f);
		Invoke(nameof(RandomIdleAudio), CRandom.Range(2.254f, 4.231f));
	}

	void Update()
    {
		attackCooldown += Time.deltaTime;
	}

	void GetCords()
	{
		FX = Move(GameInfo.player);

		Invoke(nameof(GetCords), 0.5f);
	}

	void RandomIdleAudio()
	{
		// Idle sounds are skipped while dead or while the player is in attack range, but the loop
		// reschedules itself either way, every 2.254 to 4.231 seconds.
		if (gameObject.activeSelf && Health.currentHealth > 0 && !inAttackRange && idleAudio.Length != 0) {
			int num = CRandom.Range(0, idleAudio.Length + 1);
			for (int i = 0; i < idleAudio.Length; i++) {
				if (i == num) {
					audioSource.clip = idleAudio[i];
				}
			}
			audioSource.Play();
		}
		Invoke(nameof(RandomIdleAudio), CRandom.Range(2.254f, 4.231f));
	}

	void PhysicsCheck()
    {
		if (gameObject.activeSelf) {
            followPlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, followRange);
			// fixGrav is true when the player is within fixGravRadius. The same radius is reused
			// for the ground check below.
			fixGrav = Physics2D.OverlapCircle(transform.position, fixGravRadius, playerLayer);
			grounded = Physics2D.OverlapCircle(groundCheck.transform.position, fixGravRadius, ground);
			jump = Physics2D.OverlapCircle(jumpCheck.transform.position, 0.25f, ground);
			// For objects not marked prefab, ground ahead at jumpCheck also forces gravity back to
			// normal. When the Spicket is also grounded, it adds an upward jump force of 450.
			if (jump && !prefab) {
				fixGrav = true;
			}

			anim.SetBool("Grounded", grounded);
			if (fixGrav && rigidbody2d.gravityScale < 0f) {
				jumpAudio.Play();
				if (transform.localScale.y < 0) {
					Invoke(nameof(FlipVertical), 0.1f);
				}
				rigidbody2d.gravityScale = 1;
			}
			if (jump && grounded && Health.currentHealth > 0 && !prefab) {
				rigidbody2d.AddForce(new Vector2(rigidbody2d.velocity.x, 450f));
			}
		}
	}

	void FlipVertical()
	{
		Vector3 theScale = transform.localScale;
		theScale.y *= -1;
		transform.localScale = theScale;
	}

	void FixedUpdate()
	{
		// An attack can start only after a full second since the last one. attackCooldown is
		// zeroed here, and Attacking stays true until ResetAttack or SpicketHealth.TakeDamage
		// clears it.
		if (!Attacking && attackCooldown >= 1f && inAttackRange && GameInfo.playerScript.health > 0f && Health.currentHealth > 0 && Allowed) {
			anim.SetBool("Walking", false);
			anim.SetBool("Damaged", false);
			anim.SetBool("Attacking", true);
			walkingAudio.enabled = false;
			attackCooldown = 0f;
			Attacking = true;
		} else if (followPlayer && Health.currentHealth > 0 && Allowed) {
			walkingAudio.enabled = true;
			anim.SetBool("Walking", true);
			// Example: maxSpeed 3 with FX -1 gives an x velocity of -3, and the vertical speed is
			// kept.
			rigidbody2d.velocity = new Vector2(maxSpeed * FX, rigidbody2d.velocity.y);
		} else if (Allowed) {
			walkingAudio.enabled = false;
			anim.SetBool("Walking", false);
		}
		if (Allowed && Health.currentHealth > 0) {
			// Facing follows the sign of the x velocity, so standing still leaves it unchanged.
			if (facingRight && rigidbody2d.velocity.x < 0f && Allowed) {
				Flip();
			} else if (!facingRight && rigidbody2d.velocity.x > 0f && Allowed) {
				Flip();
			}
		}
		// ApplyKnockback only sets the flag. Here movement is locked for knockTime and ResetK
		// unlocks it; clearing the flag keeps the lock from being scheduled again.
		if (Knockback) {
			walkingAudio.enabled = false;
			Allowed = false;
			Invoke(nameof(ResetK), knockTime);
			Knockback = false;
		}
	}

	public override void ApplyKnockback()
	{
		Knockback = true;
	}
	void ResetK()
    {
		Allowed = true;
	}

	void Attack()
    {
		// Damage is applied only if the player is still in the trigger when Attack runs. The sound
		// plays either way.
		if (inAttackRange) {
			GameInfo.playerScript.TakeDamage(attackDamage);
		}
		int num = CRandom.Range(0, attackAudio.Length + 1);
		for (int i = 0; i < attackAudio.Length; i++) {
			if (i == num) {
				audioSource.clip = attackAudio[i];
			}
		}
		audioSource.Play();
	}
	void ResetAttack(){
		anim.SetBool("Attacking", false);
		Attacking = false;
	}
	void Flip()
	{
		if (Health.currentHealth > 0) {
			facingRight = !facingRight;
			Vector3 theScale = transform.localScale;
			theScale.x *= -1f;
			transform.localScale = theScale;
		}
	}
	/// <summary>
	/// Returns -1, 0 or 1 by comparing x positions. Equal x gives 0, which makes the walking
	/// velocity zero.
	/// </summary>
	int Move(GameObject WhatToMoveTo)
	{
		float pos = transform.position.x;
		float posToGo = WhatToMoveTo.transform.position.x;
		int FX = 0;
		if (pos > posToGo) {
			FX = -1;
		} else if (pos < posToGo) {
			FX = 1;
		}

		return FX;
	}
	private void OnTriggerEnter2D(Collider2D other)
    {
		if (other.gameObject == GameInfo.player) {
			inAttackRange = true;
		}
	}
	private void OnTriggerExit2D(Collider2D other)
    {
		if (other.gameObject == GameInfo.player) {
			inAttackRange = false;
		}
	}
}

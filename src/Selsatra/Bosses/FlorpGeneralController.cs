/*
 * Moves the boss horizontally toward its follow target, flips its sprite to match, and jumps both
 * on a 9–13 second timer and when a forward probe hits ground inside a local x window. Timers
 * started in Start keep the state fresh: direction every 0.5 s, ground and jump probes every 0.1
 * s, and a random spit roll every 2–5.5 s that halts walking until NoSpit clears it. The Allowed
 * flag and both the boss's and the player's health gate all movement.
 */
using System.Collections;
using UnityEngine;

public class FlorpGeneralController : MonoBehaviour
{
	public static FlorpGeneralController instance;
	public float maxSpeed;
	public float jumpForce = 750;
	bool jumpCool = true;
	bool spawnCool = true;

	public GameObject groundCheck;
	public GameObject jumpCheck;

	public Vector2 jumpWithinThese;

	public LayerMask ground;
	public GameObject whatToFollow;

	FlorpGeneralHealth health;
	FlorpGeneralAttack attack;
	Rigidbody2D rigidbody2d;
	IgnoreLayerCollision collision;
	FlorpGeneral dialogue;
	Animator anim;

	bool grounded;
	bool jump;
	bool spiting;

	public AudioSource jumpAudioSource;
	public AudioSource walkAudioSource;

	public bool Allowed; // This is for the boss
	public bool facingRight;
	public int direction;

	Vector2 localPos => transform.localPosition;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		collision = GameObject.FindGameObjectWithTag("Scripts").GetComponent<IgnoreLayerCollision>();
		dialogue = GetComponent<FlorpGeneral>();
		health = GetComponent<FlorpGeneralHealth>();
		attack = GetComponent<FlorpGeneralAttack>();
		rigidbody2d = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		whatToFollow = GameInfo.player;

		CheckStuff();
		InvokeRepeating(nameof(PhysicsCheck), 0f, 0.1f);

		Invoke(nameof(Jump), CRandom.Range(9, 13));

		Invoke(nameof(RandomChance), CRandom.Range(2f, 5.5f));
	}

	void FixedUpdate()
	{
		if (Allowed && health.currentHealth > 0 && GameInfo.playerScript.health > 0 && !spiting)
		{
			// Only x is driven; y keeps the physics value, so gravity and jump force still apply.
			rigidbody2d.velocity = new Vector2(maxSpeed * direction, rigidbody2d.velocity.y);

			anim.SetBool("Walking", true);

			if (facingRight && rigidbody2d.velocity.x < 0)
			{
				Flip();
			}
			else if (!facingRight && rigidbody2d.velocity.x > 0)
			{
				Flip();
			}

			// jumpWithinThese.x is the lower bound and .y the upper bound on local x; e.g. with
			// (-5, 5) a jump fires at x = 2 but not at x = 7.
			if (grounded && jump && jumpCool && localPos.x > jumpWithinThese.x && localPos.x < jumpWithinThese.y)
			{
				Jump();

				// The 0.25 s cooldown keeps consecutive physics steps from stacking jump forces
				// before the boss leaves the ground.
				Invoke(nameof(Cooled), 0.25f);
				jumpCool = false;
			}

			if (grounded)
			{
				walkAudioSource.enabled = true;
			}
			else
			{
				walkAudioSource.enabled = false;
			}
		}
		else
		{
			walkAudioSource.enabled = false;
			anim.SetBool("Walking", false);
		}

		anim.SetBool("Grounded", grounded);
	}

	void Cooled()
	{
		jumpCool = true;
		spawnCool = true;
	}

	void SpawnKids()
	{
		if (dialogue == null || !dialogue.fled)
		{
			StartCoroutine(SpawnKidsWork());
		}
	}

	IEnumerator SpawnKidsWork()
	{
		// The upper bound is drawn again on each pass, so the number of minions is not fixed
		// before the loop starts.
		for (int i = 0; i < CRandom.Range(2, 7); i++)
		{
			collision.minionOrder++;
			Vector2 position = new Vector2(transform.position.x, transform.position.y + 0.5f);
			Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/FlorpMinion"), position, Quaternion.identity, true);
			yield return new WaitForSeconds(CRandom.Range(0.01f, 0.04f));
		}
	}
	void Jump()
	{
		if (grounded && health.currentHealth > 0)
		{
			jumpAudioSource.Play();
			rigidbody2d.AddForce(new Vector2(rigidbody2d.velocity.x, jumpForce));
		}

		// FixedUpdate also calls Jump, so the pending timer is cancelled first to leave just one
		// scheduled jump.
		CancelInvoke(nameof(Jump));
		Invoke(nameof(Jump), CRandom.Range(9, 13));
	}

	void CheckStuff()
	{
		// Reschedules itself every 0.5 s, so direction can lag the target's movement by up to that
		// long.
		direction = CMath.DirectionX(transform.position, whatToFollow.transform.position);

		Invoke(nameof(CheckStuff), 0.5f);
	}

	void PhysicsCheck()
	{
		grounded = Physics2D.OverlapCircle(groundCheck.transform.position, 0.8f, ground);
		jump = Physics2D.OverlapCircle(jumpCheck.transform.position, 0.1f, ground);
	}

	void Flip()
	{
		facingRight = !facingRight;

		Vector3 theScale = transform.localScale;

		theScale.x *= -1;

		transform.localScale = theScale;
	}

	void RandomChance()
	{
		int num = CRandom.Range(1, 3);
		float time = CRandom.Range(2f, 5.5f);

		if (num == 1)
		{
			anim.SetBool("Spiting", true);

			spiting = true;
		}

		Invoke(nameof(RandomChance), time);
	}

	void NoSpit()
	{
		anim.SetBool("Spiting", false);

		spiting = false;
	}
}

/*
 * Drives one monkey as a set of flag-based states: wandering its floor of the tree fort, picking
 * berries, fleeing home and climbing, or chasing and attacking the player. FixedUpdate chooses the
 * state from Allowed, IsBerryMonkey, KillPlayer, PickBerries and GoHome, and the helper methods
 * set Rigidbody velocity and animator bools. Update handles attack timing, facing during attacks
 * and the spread of aggression to every monkey. Timers run through Invoke with method-name
 * strings, so a renamed method such as ResetWalkingCooldown, ResetK or RandomGoHomeSpeed must have
 * its strings changed to match.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class MonkeyController : BaseController {
	/// <summary>
	/// Cleared during knockback and on death; while false, FixedUpdate moves nothing and Update
	/// starts no attacks.
	/// </summary>
	public bool Allowed = true;
	/// <summary>
	/// True when MoveInTreeFort may roll a new wander; it stays false while a wander runs until
	/// ResetWalkingCooldown sets it back.
	/// </summary>
	public bool WalkingCoolDown = true;
	Rigidbody2D rigidbody2d;
	public float maxSpeed = 3f;
	public float jumpForce = 12f;
	public bool KillPlayer, facingRight, Knockback, IsSpearMonkey, IsBlowDartMonkey, RandomlyWalk, UpStairs, Jumped;
	bool Attacking;
	public GameObject TopLedge, BottomLedge;
	public bool IsPrefab = true, NeedsRandom, IsBerryMonkey, AtHome, WentHome, GoHome;
	GameObject Player;
	public GameObject Home;
	MonkeyHealth Health;
	public bool Climbing, PickBerries;
	public float ClimbSpeed = 5f;


	/// <summary>
	/// The inspector value is replaced in Start by a random value between 15.2 and 18.5.
	/// </summary>
	public float FleeRange = 13f;
	public bool Worried;
	public bool Attacked = false;
	public GameObject ClimbTree1;
	public GameObject ClimbTree2;

	public GameObject JumpZone1;



	private Animator anim;

	private GameObject AntiqueHat;



    protected override void Awake()
    {
        base.Awake();
		// The array is filled once here, so only monkeys found at Awake take part in the Worried
		// and KillPlayer spreading.
		monkies = FindObjectsOfType<MonkeyController>();

    }

    // Start is called before the first frame update
   protected override void Start()
    {
        base.Start();
			// Scene monkeys with NeedsRandom get a random floor and weapon, while prefab instances
			// are set to upstairs spear monkeys.
			if (NeedsRandom == true)
			{
				if (IsPrefab == false)

				{
					int UpDown;
					UpDown = CRandom.Range(1, 3);

					if (UpDown == 1)
					{
						UpStairs = true;
					}
					else if (UpDown == 2)
					{
						UpStairs = false;
					}


					int SpearDartRoll;
					SpearDartRoll = CRandom.Range(1, 3);

					if (SpearDartRoll == 1)
					{
						IsSpearMonkey = true;
						IsBlowDartMonkey = false;
					}
					else if (SpearDartRoll == 2)
					{
						IsSpearMonkey = false;
						IsBlowDartMonkey = true;
					}


				}
				else if (IsPrefab == true)
				{
					IsSpearMonkey = true;
					IsBlowDartMonkey = false;
					UpStairs = true;
				}

			}

			if (IsBlowDartMonkey)
			{

				// Each blow-dart monkey gets its own detection radius between 8.75 and 11.75,
				// which replaces the inspector value.
				BlowDartRange = CRandom.Range(8.75f, 11.75f);
			}

			rigidbody2d = GetComponent<Rigidbody2D>();

			AntiqueHat = GameObject.FindGameObjectWithTag("AHat");
			Player = GameObject.FindGameObjectWithTag("Player");
			Health = GetComponent<MonkeyHealth>();

			anim = GetComponent<Animator>();

			// All sound objects start inactive, so the first PlayAudio call begins from silence.
			IdleAudio1.SetActiveSafe(false);
			IdleAudio2.SetActiveSafe(false);
			IdleAudio3.SetActiveSafe(false);
			IdleAudio4.SetActiveSafe(false);

			MadAudio1.SetActiveSafe(false);
			MadAudio2.SetActiveSafe(false);
			MadAudio3.SetActiveSafe(false);
			MadAudio4.SetActiveSafe(false);

			AttackAudio1.SetActiveSafe(false);
			AttackAudio2.SetActiveSafe(false);
			AttackAudio3.SetActiveSafe(false);

			WalkingAudio.SetActiveSafe(false);

			WorriedAudio1.SetActiveSafe(false);
			WorriedAudio2.SetActiveSafe(false);
			WorriedAudio3.SetActiveSafe(false);

			SprintingAudio.SetActiveSafe(false);
			JumpAudio.SetActive(false);

			BlowDartAudio1.SetActiveSafe(false);
			BlowDartAudio2.SetActiveSafe(false);
			BlowDartAudio3.SetActiveSafe(false);

			// Both calls start loops that keep rescheduling themselves through Invoke for the life
			// of the component.
			PlayAudio();
			RandomGoHomeSpeed();

			if (IsSpearMonkey)
			{
				anim.SetTrigger("SetSpear");
			}

			FleeRange = CRandom.Range(15.2f, 18.5f);
	}

	/// <summary>
	/// Picks a chase behaviour from the monkey's height and the player's x: on the ground with the
	/// player past x 1623 it runs at the player, up in the fort it runs to the nearer edge of its
	/// floor and jumps down, and with the player back past 1623 it runs home.
	/// </summary>
	void FollowPlayer()
	{
		if (Attacking == false)
		{
			maxSpeed = 6.5f;


			if (Allowed == true && transform.localPosition.y < 0.3f && Player.transform.position.x > 1623)
			{
				// While the player is within blow-dart range no velocity is set here, so the dart
				// attack in Update decides what happens.
				if (playerInBlowDartRange == false)
				{
					anim.SetBool("WalkSpear", false);
					anim.SetBool("Walking", false);
					if (IsSpearMonkey == true)
					{
						anim.SetBool("SprintSpear", true);
					}
					else
					{
						anim.SetBool("Sprinting", true);
					}
					int dirX = Move(Player);
					rigidbody2d.velocity = new Vector2(maxSpeed * dirX, rigidbody2d.velocity.y);
				}

			}
			else if (transform.localPosition.y > 0.3f && Jumped == false)
			{
				WalkingAudio.SetActiveSafe(false);
				SprintingAudio.SetActiveSafe(true);

				WalkingCoolDown = false;
				RandomlyWalk = false;
				CancelInvoke("ResetWalkingCooldown");

				if (UpStairs == true)
				{
					anim.SetBool("WalkSpear", false);
					anim.SetBool("Walking", false);
					if (IsSpearMonkey == true)
					{
						anim.SetBool("SprintSpear", true);
					}
					else
					{
						anim.SetBool("Sprinting", true);
					}

					// Heads for the nearer bound; at x 3.0 upstairs, 3.0 - 2.4 = 0.6 is less than
					// 5.1 - 3.0 = 2.1, so it runs left at -5 and jumps with jumpForce once x
					// reaches 2.4 or less.
					if (transform.localPosition.x - UpStairsBounds.left < UpStairsBounds.right - transform.localPosition.x)
					{
						if (transform.localPosition.x <= UpStairsBounds.left)
						{
							rigidbody2d.velocity = new Vector2(-5, jumpForce);
							Jumped = true;
							maxSpeed = 5f;
						}
						else
						{
							rigidbody2d.velocity = new Vector2(-5, rigidbody2d.velocity.y);
						}

					}
					else
					{
						if (transform.localPosition.x >= UpStairsBounds.right)
						{
							rigidbody2d.velocity = new Vector2(5, jumpForce);
							Jumped = true;
							maxSpeed = 5f;
						}
						else
						{
							rigidbody2d.velocity = new Vector2(5, rigidbody2d.velocity.y);
						}

					}
				}
				if (UpStairs == false)
				{
					anim.SetBool("WalkSpear", false);
					anim.SetBool("Walking", false);
					if (IsSpearMonkey == true)
					{
						anim.SetBool("SprintSpear", true);
					}
					else
					{
						anim.SetBool("Sprinting", true);
					}

					if (transform.localPosition.x - DownStairsBounds.left < DownStairsBounds.right - transform.localPosition.x)
					{
						if (transform.localPosition.x <= DownStairsBounds.left)
						{
							rigidbody2d.velocity = new Vector2(-5, jumpForce);
							Jumped = true;
							maxSpeed = 5f;
						}
						else
						{
							rigidbody2d.velocity = new Vector2(-5, rigidbody2d.velocity.y);
						}

					}
					else
					{
						if (transform.localPosition.x >= DownStairsBounds.right)
						{
							rigidbody2d.velocity = new Vector2(5, jumpForce);
							Jumped = true;
							maxSpeed = 5f;
						}
						else
						{
							rigidbody2d.velocity = new Vector2(5, rigidbody2d.velocity.y);
						}
					}
				}


			}
			else if (Player.transform.position.x < 1623)
			{
				WalkingAudio.SetActiveSafe(false);
				SprintingAudio.SetActiveSafe(true);
				anim.SetBool("WalkSpear", false);
				anim.SetBool("Walking", false);

				if (IsSpearMonkey == true)
				{
					anim.SetBool("SprintSpear", true);
				}
				else
				{
					anim.SetBool("Sprinting", true);
				}


				int Range;
				// The offset is rolled again on every physics step, so the target near Home shifts
				// each call.
				Range = CRandom.Range(-7,7);

				int dirX = Move(Home.transform.position.x + Range);

				rigidbody2d.velocity = new Vector2(maxSpeed * dirX, rigidbody2d.velocity.y);

				// Past x 1795.5 the monkey returns to wandering.
				if (transform.position.x > 1795.5f)
				{
					RandomlyWalk = true;
				}
				
			}
		}

	}

	/// <summary>
	/// Wandering cycle. When the cooldown is ready, the first roll decides whether to walk at all
	/// and the second picks a leftward or rightward speed, and a reset is scheduled 1.5 to 3 s
	/// later. Until that reset runs, a walking monkey keeps moving at maxSpeed and an idle one has
	/// its movement sounds and animations cleared.
	/// </summary>
	void MoveInTreeFort()
	{
		if (WalkingCoolDown == true)
		{
			float f;
			int Roll;
			Roll = CRandom.Range(1, 3);
			if (Roll == 1)
			{
				int Roll2;
				Roll2 = CRandom.Range(1, 3);
				if (Roll2 == 1)
				{
					maxSpeed = (float)CRandom.Range(2, 4);

				}
				else if (Roll2 == 2)
				{
					maxSpeed = (float)CRandom.Range(-2, -4);
				}
				RandomlyWalk = true;
			}			

			f = CRandom.Range(1.5f, 3f);
			Invoke("ResetWalkingCooldown", f);
			WalkingCoolDown = false;
		}
		else if (RandomlyWalk == true)
		{

			anim.SetBool("WalkSpear", IsSpearMonkey);
			anim.SetBool("Walking", IsSpearMonkey == false);
			WalkingAudio.SetActiveSafe(true);
			rigidbody2d.velocity = new Vector2(maxSpeed, rigidbody2d.velocity.y);
		}
		else
		{
			SprintingAudio.SetActiveSafe(false);
			WalkingAudio.SetActiveSafe(false);
			anim.SetBool("WalkSpear", false);
			anim.SetBool("Walking", false);
			anim.SetBool("SprintSpear", false);
		}



		// Keeps wandering inside the floor bounds: upstairs at x 5.2 (past 5.1) the monkey is
		// stopped, placed at 5.05, and maxSpeed 3 becomes -3. Since RandomlyWalk is still true, it
		// walks back inward until the new 1.75 to 2.2 s cooldown ends.
		if (RandomlyWalk == true && KillPlayer == false)
		{
			if (UpStairs == true)
			{
				if (transform.localPosition.x < UpStairsBounds.left || transform.localPosition.x > UpStairsBounds.right)
				{
					rigidbody2d.velocity = new Vector2(0, 0);

					if (transform.localPosition.x > UpStairsBounds.right)
					{
						transform.localPosition = new Vector2(UpStairsBounds.right - 0.05f, transform.localPosition.y);
					}
					else
					{
						transform.localPosition = new Vector2(UpStairsBounds.left + 0.05f, transform.localPosition.y);
					}
					WalkingCoolDown = false;
					CancelInvoke("ResetWalkingCooldown");
					float o = CRandom.Range(1.75f, 2.2f);
					Invoke("ResetWalkingCooldown", o);
					maxSpeed *= -1;
				}
			}

			if (UpStairs == false)
			{
				if (transform.localPosition.x < DownStairsBounds.left || transform.localPosition.x > DownStairsBounds.right)
				{
					rigidbody2d.velocity = new Vector2(0, 0);

					if (transform.localPosition.x > DownStairsBounds.right)
					{
						transform.localPosition = new Vector2(DownStairsBounds.right - 0.05f, transform.localPosition.y);
					}
					else
					{
						transform.localPosition = new Vector2(DownStairsBounds.left + 0.05f, transform.localPosition.y);
					}
					WalkingCoolDown = false;
					CancelInvoke("ResetWalkingCooldown");
					float o = CRandom.Range(1.75f, 2.2f);
					Invoke("ResetWalkingCooldown", o);
					maxSpeed *= -1;
				}
			}

		}

	}

	/// <summary>
	/// Runs toward Home until a tree trigger sets Climbing, then moves straight up at ClimbSpeed
	/// until the jump zone launches the monkey off.
	/// </summary>
	void GoToTreeFort()
	{
		if (Attacking == false)
		{
			if (Allowed == true && Climbing == false)
			{
				WalkingAudio.SetActiveSafe(false);
				SprintingAudio.SetActiveSafe(true);
				PickBerries = false;
				anim.SetBool("WalkSpear", false);
				anim.SetBool("Walking", false);
				if (IsSpearMonkey == true)
				{
					anim.SetBool("SprintSpear", true);
				}
				else
				{
					anim.SetBool("Sprinting", true);
				}
				int dirX = Move(Home);
				rigidbody2d.velocity = new Vector2(maxSpeed * dirX, rigidbody2d.velocity.y);
				

			}
			if (Climbing == true)
			{
				anim.SetBool("WalkSpear", false);
				anim.SetBool("Walking", false);
				if (IsSpearMonkey == true)
				{
					anim.SetBool("SprintSpear", false);
				}
				else
				{
					anim.SetBool("Sprinting", false);
				}

				rigidbody2d.velocity = new Vector2(0f, ClimbSpeed);
				
			}
		}

	}

	/// <summary>
	/// Rerolls the flee speed every 0.6 to 1.2 s, but only changes maxSpeed while GoHome is set.
	/// </summary>
	void RandomGoHomeSpeed()
	{
		if (GoHome == true)
		{
			maxSpeed = (float)CRandom.Range(5f, 6.2f);
		}
		float f = CRandom.Range(0.6f, 1.2f);
		Invoke("RandomGoHomeSpeed", f);
	}


	void FixedUpdate()
    {
		if (KillPlayer == true && IsBlowDartMonkey == true)
		{
			// The detection is refreshed only while this condition holds, so otherwise the flag
			// keeps its last value.
			playerInBlowDartRange = Physics2D.OverlapCircle(transform.position, BlowDartRange, PlayerLayer);
		}
		// Once the player is dead, a nearly still monkey that is neither attacking nor wandering
		// is sent to its idle pose.
		if (rigidbody2d.velocity.x < 0.5f && rigidbody2d.velocity.x > -0.5f && Attacking == false && RandomlyWalk == false && GameInfo.playerHealth <= 0)
		{
			if (IsSpearMonkey == true)
			{
				anim.SetTrigger("SetSpear");
			}
			else
			{
				anim.SetTrigger("SetIdle");
			}
		}



		if (Health.currentHealth > 0)
		{
			if (Allowed == true)
			{
				if (IsBerryMonkey == false)
				{
					if (KillPlayer == true)
					{
						FollowPlayer();
					}
					else
					{
						MoveInTreeFort();
					}
				}
				else if (IsBerryMonkey == true)
				{
					// Berry monkeys go through these states in order: picking until the player
					// comes within FleeRange, which sets GoHome and makes every monkey Worried;
					// fleeing home; then, after the jump sets WentHome, chasing once KillPlayer is
					// set.
					if (PickBerries == true)
					{
						bool playerInFleeRange = Physics2D.OverlapCircle(transform.position, FleeRange, PlayerLayer);
						if (playerInFleeRange == true)
						{
							GoHome = true;
							foreach (MonkeyController i in monkies)
							{
								if (i != null)
								{
									i.Worried = true;
								}
							}
							PlayAudio();
							PickBerries = false;
						}
						// Horizontal motion is held at zero for as long as the monkey is picking.
						rigidbody2d.velocity = new Vector2(0, rigidbody2d.velocity.y);
					}
					else if (GoHome == true)
					{
						GoToTreeFort();
					}
					else if (KillPlayer == true && WentHome == true)
					{
						FollowPlayer();
					}
					else
					{
						MoveInTreeFort();
					}
				}
				// The 0.6 threshold keeps small drift from flipping the sprite back and forth.
				if (facingRight == true && rigidbody2d.velocity.x < -0.6f)
				{
					Flip();
				}
				else if (facingRight == false && rigidbody2d.velocity.x > 0.6)
				{
					Flip();
				}
			}

		}
        else
        {
			SprintingAudio.SetActiveSafe(false);
			WalkingAudio.SetActiveSafe(false);
		}

		if (GameInfo.playerHealth <= 0)
        {
			SprintingAudio.SetActiveSafe(false);
			WalkingAudio.SetActiveSafe(false);
        }

		// Each knockback blocks movement and attacks for knockTime seconds; the flag is cleared so
		// only one ResetK is scheduled per knockback.
		if (Knockback == true)
		{
			Allowed = false;
			Invoke("ResetK", knockTime);
			Knockback = false;
		}

		// The animator mirrors these flags on every physics step.
		anim.SetBool("Harvest", PickBerries);
		anim.SetBool("Climbing", Climbing);
    }

	/// <summary>
	/// Any knockback also makes the monkey hostile for good, since only death clears KillPlayer.
	/// </summary>
	public override void ApplyKnockback()
	{
		KillPlayer = true;
		Knockback = true;
	}

	void ResetK()
    {
		Allowed = true;
    }


    // Update is called once per frame
    void Update()
    {
		if (!GameInfo.playerAlive)
		{
			playerInRange = false;
		}
		
		
		// Shared with Attack and AttackBlowDart, which reset it to zero, so this spaces attacks
		// timeBetweenAttacks seconds apart.
		timer += Time.deltaTime;

		if (KillPlayer == true && timer >= timeBetweenAttacks && playerInRange == true && Health.currentHealth > 0)
		{
			if (IsSpearMonkey == true)
			{
				if (Allowed == true)
				{
					Attack();
				}
			}

		}

		if (KillPlayer == true && timer >= timeBetweenAttacks && playerInBlowDartRange == true && Health.currentHealth > 0)
		{
			// Blow darts are only fired from the ground floor, below local y 0.3.
			if (IsBlowDartMonkey == true && transform.localPosition.y < 0.3f)
			{
				if (Allowed == true)
				{
					AttackBlowDart();
				}
				
			}
		}

		// While an attack is running, the monkey turns to face the player even though it is not
		// moving.
		if (Attacking == true)
		{
			if (facingRight == true && this.transform.position.x > Player.transform.position.x)
			{

				Flip();

			}
			else if (facingRight == false && this.transform.position.x < Player.transform.position.x)
			{

				Flip();

			}
		}

		// If any monkey has been Attacked, or the object tagged "AHat" was missing at Start, every
		// monkey becomes hostile. Each monkey runs this check on every frame.
		foreach (MonkeyController i in monkies)
		{
			if (i != null)
			{
				if (i.Attacked == true || AntiqueHat == null)
				{
					foreach (MonkeyController l in monkies)
					{
						if (l != null)
						{
							if (l.KillPlayer == false)
							{
								l.KillPlayer = true;
							}

						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Ends the current wander and lets MoveInTreeFort roll again.
	/// </summary>
	void ResetWalkingCooldown()
	{
		WalkingCoolDown = true;
		RandomlyWalk = false;
	}
}

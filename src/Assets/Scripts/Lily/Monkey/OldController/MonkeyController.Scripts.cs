/*
 * Handles timed sounds, attacks, facing and trigger contacts for a monkey. Sounds play by
 * activating child objects, and RebootAudio deactivates them a second later. Attacks set the
 * animator bools, reset the shared attack timer and schedule damage, dart spawning and the end of
 * the attack through Invoke by method name.
 */
using UnityEngine;

public partial class MonkeyController : BaseController {
	/// <summary>
	/// Chooses idle, angry or worried sounds from the current flags, then calls itself again after
	/// a random delay, so a single call keeps the loop going for as long as health stays above
	/// zero.
	/// </summary>
	void PlayAudio()
	{
		if(Health.currentHealth > 0)
		{
			int PlayRoll;
			// The branches below handle rolls 1 to 4, and any other value plays nothing.
			PlayRoll = CRandom.Range(1, 5);

			if (KillPlayer == false && PickBerries == false && GoHome == false && WentHome == false)
			{

				if (PlayRoll == 1)
				{

					IdleAudio1.SetActiveSafe(true);

				}
				if (PlayRoll == 2)
				{
					IdleAudio2.SetActiveSafe(true);
				}
				if (PlayRoll == 3)
				{
					IdleAudio3.SetActiveSafe(true);
				}
				if (PlayRoll == 4)
				{
					IdleAudio4.SetActiveSafe(true);
				}

			}
			else if (KillPlayer == true)
			{
				if (PlayRoll == 1)
				{

					MadAudio1.SetActiveSafe(true);

				}
				if (PlayRoll == 2)
				{
					MadAudio2.SetActiveSafe(true);
				}
				if (PlayRoll == 3)
				{
					MadAudio3.SetActiveSafe(true);
				}
				if (PlayRoll == 4)
				{
					MadAudio4.SetActiveSafe(true);
				}

			}
			else if (Worried == true)
			{
				if (PlayRoll == 1)
				{

					WorriedAudio1.SetActiveSafe(true);

				}
				if (PlayRoll == 2)
				{
					WorriedAudio2.SetActiveSafe(true);
				}
				if (PlayRoll == 3)
				{
					WorriedAudio3.SetActiveSafe(true);
				}
				if (PlayRoll == 4)
				{
					WorriedAudio2.SetActiveSafe(true);
				}

			}

			Invoke("RebootAudio", 1f);

			float f = CRandom.Range(1.9f, 4.2f);
			Invoke("PlayAudio", f);

		}
		else
        {
			WalkingAudio.SetActiveSafe(false);
			SprintingAudio.SetActiveSafe(false);
			GoHome = false;
			KillPlayer = false;
			WentHome = true;
			PickBerries = false;
			Allowed = false;
		}

	}

	void Attack()
	{
		Attacking = true;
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

		// Resetting the timer makes Update wait timeBetweenAttacks seconds before it can start the
		// next attack.
		timer = 0f;

		if (GameInfo.playerHealth > 0)
		{
			anim.SetBool("AttackSpear", true);
			anim.SetBool("AttackBlowDart", false);
			// Damage comes partway through the swing and only lands if the player is still inside
			// the trigger when GiveDamage runs.
			Invoke("GiveDamage", 0.42f);
			Invoke("NotAttacking", 0.84f);
			Invoke("PlayAttackAudio", 0.3f);
		}

	}

	/// <summary>
	/// Unlike Attack, this schedules no GiveDamage, because the dart object spawned by
	/// PlayAttackDartAudio carries the hit.
	/// </summary>
	void AttackBlowDart()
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
		Attacking = true;
		timer = 0f;

		if (GameInfo.playerHealth > 0)
		{
			anim.SetBool("AttackSpear", false);
			anim.SetBool("AttackBlowDart", true);
			Invoke("NotAttacking", 0.84f);
			Invoke("PlayAttackDartAudio", 0.3f);
		}
	}

	void PlayAttackAudio()
	{
		int PlayRoll;
		PlayRoll = CRandom.Range(1, 4);

		if (PlayRoll == 1)
		{

			AttackAudio1.SetActiveSafe(true);

		}
		if (PlayRoll == 2)
		{
			AttackAudio2.SetActiveSafe(true);
		}
		if (PlayRoll == 3)
		{
			AttackAudio3.SetActiveSafe(true);
		}
		Invoke("RebootAudio", 1f);
	}
	void PlayAttackDartAudio()
	{
		float X;
		X = transform.position.x;
		// The dart starts 0.5 units left of the monkey when localScale.x is positive, 0.5 units
		// right when it is negative, and 0.5 units above it.
		if (transform.localScale.x >0)
        {
			X -= 0.5f;
        }
		else if (transform.localScale.x < 0)
        {
			X += 0.5f;
        }

		Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Dart"), new Vector2(X, transform.position.y + 0.5f), Quaternion.identity, true);

		int PlayRoll;
		PlayRoll = CRandom.Range(1, 4);

		if (PlayRoll == 1)
		{

			BlowDartAudio1.SetActiveSafe(true);

		}
		if (PlayRoll == 2)
		{
			BlowDartAudio2.SetActiveSafe(true);
		}
		if (PlayRoll == 3)
		{
			BlowDartAudio3.SetActiveSafe(true);
		}
		Invoke("RebootAudio", 1f);
	}

	/// <summary>
	/// Ends the attack at 0.84 s, so Update stops turning the monkey toward the player and movement
	/// can resume.
	/// </summary>
	void NotAttacking()
	{
		Attacking = false;
		anim.SetBool("AttackSpear", false);
		anim.SetBool("AttackBlowDart", false);
	}

	void GiveDamage()
	{
			if (playerInRange == true)
			{
				GameInfo.playerScript.TakeDamage(attackDamage, false);
			}
	}


	void RebootAudio()
	{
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

		BlowDartAudio1.SetActiveSafe(false);
		BlowDartAudio2.SetActiveSafe(false);
		BlowDartAudio3.SetActiveSafe(false);

	}

	
	/// <summary>
	/// Returns -1 when the target is to the left and 1 otherwise, including an exact tie; callers
	/// multiply this by a speed.
	/// </summary>
	int Move(GameObject WhatToFollow)
	{
		float posX = transform.position.x;
		float followX = WhatToFollow.transform.position.x;
		if (posX > followX)
		{
			return -1;
		}

		return 1;
	}

	
	int Move(float followX)
	{
		float posX = transform.position.x;
		if (posX > followX)
		{
			return -1;
		}

		return 1;
	}
	

	/// <summary>
	/// Negating localScale.x mirrors the sprite together with its children and keeps facingRight in
	/// step, so the velocity tests in FixedUpdate and Update agree with what is shown.
	/// </summary>
	void Flip()
	{
		facingRight = !facingRight;
		Vector3 rot = transform.localScale;
		rot.x *= -1;
		transform.localScale = rot;

	}



	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == Player)
		{
			playerInRange = true;
		}

		// Tree triggers only start climbing while the monkey is fleeing home.
		if (GoHome == true)
		{
			if (other.gameObject == ClimbTree1 || other.gameObject == ClimbTree2)
			{
				Climbing = true;
				SprintingAudio.SetActiveSafe(false);
				WalkingAudio.SetActiveSafe(false);
			}

		}
		// At the jump zone a climbing monkey is launched up and to the right and marked as home,
		// which later lets FollowPlayer take over for berry monkeys.
		if (other.gameObject == JumpZone1)
		{
			if (Climbing == true)
			{
				rigidbody2d.velocity = new Vector2(11f, 10f);
				JumpAudio.SetActiveSafe(true);
				GoHome = false;
				WentHome = true;
				Climbing = false;
				RandomlyWalk = false;

			}
		}
	}

	/// <summary>
	/// Leaving the trigger clears the range flag that GiveDamage and the spear attack check in
	/// Update both read.
	/// </summary>
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == Player)
		{
			playerInRange = false;
		}
	}
}

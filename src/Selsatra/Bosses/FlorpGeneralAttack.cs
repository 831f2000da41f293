/*
 * Drives the boss's melee bite. A 2D trigger tracks whether the player is within reach, and Update
 * starts the "Biting" animation while the attack is cooled and both sides are alive. Separate
 * callbacks clear the bite, deal damage and toggle the cooldown flag, and AttackAudio picks a
 * random clip for either attack kind.
 */
using UnityEngine;

public class FlorpGeneralAttack : MonoBehaviour
{
	public static FlorpGeneralAttack instance;
	public int meleeAttackDamage = 25;
	public int rangedAttackDamage = 20;
	bool attackCooled = true;

	public AudioSource attackAudioSource;
	public AudioClip[] meleeAttackAudio;
	public AudioClip[] rangedAttackAudio;

	Animator anim;
	FlorpGeneralHealth health;

	bool playerInRange;

	void Awake()
	{
		instance = this;
		health = GetComponent<FlorpGeneralHealth>();
		anim = GetComponent<Animator>();
	}

	void Update()
	{
		// Clearing the flag on player death stops the bite from retriggering until the trigger
		// reports the player again.
		if (!GameInfo.playerAlive)
		{
			playerInRange = false;
		}

		if (attackCooled && playerInRange && health.currentHealth > 0)
		{
			Attack();
		}
	}

	void Attack()
	{
		if (GameInfo.playerScript.health > 0)
		{
			anim.SetBool("Biting", true);
		}
	}

	public void AttackAudio(int whatAttack)
	{
		// Melee
		if (whatAttack == 1)
		{
			// A clip is assigned only when num equals an array index; otherwise the source keeps
			// the clip it last had.
			int num = CRandom.Range(0, meleeAttackAudio.Length + 1);
			for (int i = 0; i < meleeAttackAudio.Length; i++)
			{
				if (i == num)
				{
					attackAudioSource.clip = meleeAttackAudio[i];
				}
			}
		}
		// Ranged
		else if (whatAttack == 2)
		{
			int num = CRandom.Range(0, rangedAttackAudio.Length + 1);
			for (int i = 0; i < rangedAttackAudio.Length; i++)
			{
				if (i == num)
				{
					attackAudioSource.clip = rangedAttackAudio[i];
				}
			}
		}

		attackAudioSource.Play();

	}

	void NotAttackingBITE()
	{
		anim.SetBool("Biting", false);
	}

	void GiveDamage()
	{
		// Damage lands only if the player is still inside the trigger when this runs, so stepping
		// out mid-bite avoids the hit.
		if (playerInRange)
		{
			GameInfo.playerScript.TakeDamage(meleeAttackDamage, false);
		}
	}

	void AttackCooledTrue()
	{
		attackCooled = true;
	}

	void AttackCooledFalse()
	{
		attackCooled = false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			playerInRange = true;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			playerInRange = false;
		}
	}
}

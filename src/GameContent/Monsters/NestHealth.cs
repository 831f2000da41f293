/*
 * Nest health: damage lowers currentHealth and shows the Damaged animation for 0.3 seconds.
 * Reaching zero runs Death, which grants 10 experience, marks MountainFarmer's nest as destroyed
 * when that instance exists, and fades the body.
 */
using UnityEngine;

public class NestHealth : BaseHealth
{
	public int startingHealth = 100;
	Animator anim;			
	public int currentHealth;

	protected override void Awake()
	{
		base.Awake();
		anim = GetComponent<Animator>();		
		currentHealth = startingHealth;
	}

	public override int getHealth()
	{
		return currentHealth;
	}

	public override void TakeDamage(int amount)
	{
		// Hits at zero or below are ignored, so Death cannot run a second time.
		if (currentHealth <= 0) {
			return;
		}
		anim.SetBool("Damaged", true);
		Invoke(nameof(NotD), 0.3f);
		currentHealth -= amount;
		if (currentHealth <= 0) {
			Death();
		}
	}
	public void NotD()
    {
		anim.SetBool("Damaged", false);
	}

	protected override void Death()
	{
		ExperienceManager.IncreaseExperience(10f);
		base.Death();
		if (MountainFarmer.Instance != null) {
			MountainFarmer.Instance.NestDestroyed = true;
		}
		anim.SetBool("Damaged", false);
		anim.SetBool("Dead", true);
		gameObject.layer = 28;
		FadeBodyOut();
	}
}

/*
 * Tracks a monkey's hit points. Each hit marks the controller as Attacked, which
 * MonkeyController.Update turns into hostility for every monkey, and plays a short damage
 * animation and a random sound. At zero health or below, Death awards experience, disables the
 * controller, changes the layer and, if DestroyOnDeath is set, destroys the object after
 * DestroyTime.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MonkeyHealth : BaseHealth {
	public int startingHealth = 100;
	public int currentHealth;
	MonkeyController Controller;

	Animator anim;
	public bool isDead;
	public float DestroyTime = 8f;
	public bool DestroyOnDeath;

	protected override void Awake()
    {
		base.Awake();
        gameObject.layer = 23;
		Controller = GetComponent<MonkeyController>();
		
		anim = GetComponent<Animator>();
		// Health starts full, and all sounds start off.
		currentHealth = startingHealth;
        DieAudio.SetActive(false);
        DamageAudio1.SetActive(false);
        DamageAudio2.SetActive(false);
        DamageAudio3.SetActive(false);
        DamageAudio4.SetActive(false);
	}

	public override int getHealth()
    {
		return currentHealth;
    }


	public override void TakeDamage(int amount)
	{
		// The guard stops a dead monkey from taking hits, so Death and its experience award run
		// only once.
		if (isDead)
			return;

		Controller.Attacked = true;

		currentHealth -= amount;
		anim.SetBool("SprintSpear", false);
		anim.SetBool("WalkSpear", false);
		anim.SetBool("Walking", false);
		anim.SetBool("Sprinting", false);
		anim.SetBool("Damaged", true);
		// The Damaged flag lasts 0.2 s, and the sound object is turned off again 0.8 s after the
		// hit.
		Invoke("ResetDamage", 0.2f);


			int DamageRoll;
			DamageRoll = CRandom.Range(1, 5);
			if (DamageRoll == 1)
			{
				DamageAudio1.SetActive(true);

			}
			else if (DamageRoll == 2)
			{
				DamageAudio2.SetActive(true);
			}
			else if (DamageRoll == 3)
			{
				DamageAudio3.SetActive(true);
			}
			else if (DamageRoll == 4)
			{
				DamageAudio4.SetActive(true);
			}
			Invoke("RebootAudio", 0.8f);


		if (currentHealth <= 0)
		{
			Death();
		}
	}

	void ResetDamage()
    {
		anim.SetBool("Damaged", false);
	}

	void RebootAudio()
	{
		DamageAudio1.SetActive(false);
		DamageAudio2.SetActive(false);
		DamageAudio3.SetActive(false);
		DamageAudio4.SetActive(false);
	}



	protected override void Death ()
    {
		ExperienceManager.IncreaseExperience(7f);

		base.Death();
		anim.SetBool("Damaged", false);
		anim.SetBool("Dead", true);
		isDead = true;
		if (DestroyOnDeath == true)
        {
			Destroy(gameObject, DestroyTime);
        }
		Controller.WalkingAudio.SetActive(false);
		// Disabling the controller stops its Update and FixedUpdate, and its PlayAudio loop stops
		// on its own through its health check.
		Controller.enabled = false;
		gameObject.layer = 28;


		FadeBodyOut();
	}

}

/*
 * Spicket health that also handles death and respawn. TakeDamage lowers currentHealth, plays the
 * hurt animation for 0.2 seconds and cancels the controller's attack. At zero, Death disables the
 * controller and plays a death clip; if respawn is set, it schedules Respawn to restore position,
 * health and control. isDead blocks damage while it waits.
 */
using UnityEngine;

public class SpicketHealth : BaseHealth
{
	public bool respawn = true;
	public Vector2 respawnTime = new Vector2(55f, 76f);
	private SpicketController Controller;
	private AudioSource audioSource;
	private Animator anim;
	private Vector2 respawnPos;
	public int startingHealth = 100;
	public bool dropItem;
	public int dropID;
	public Vector2 dropAmount;
	public int currentHealth;
	public bool isDead;
	public AudioClip[] deathClips;

	protected override void Awake()
	{
		base.Awake();
		gameObject.layer = 20;
		currentHealth = startingHealth;
		// The local position at wake is where Respawn puts the Spicket back.
		respawnPos = transform.localPosition;
		Controller = GetComponent<SpicketController>();
		audioSource = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		Invoke(nameof(FixLayer), 2f);
	}

	void FixLayer()
    {
		gameObject.layer = 20;
	}

	public override bool canRespawnOnDeath()
	{
		return true;
	}

	public override int getHealth()
	{
		return currentHealth;
	}

	public override void TakeDamage(int amount)
	{
		if (isDead) {
			return;
		}
		audioSource.Play();
		currentHealth -= amount;
		anim.SetBool("Walking", false);
		anim.SetBool("Attacking", false);
		anim.SetBool("Damaged", true);
		Invoke(nameof(NotD), 0.2f);
		if (currentHealth <= 0) {
			Death();
		}
		// Cleared even on a killing hit, so an attack in progress does not stay latched.
		Controller.Attacking = false;
	}
	public void NotD()
    {
		anim.SetBool("Damaged", false);
	}

	protected override void Death()
	{
		StatsAndAchievements.getInstance.spicketsKilled++;
		ExperienceManager.IncreaseExperience(4f);
		base.Death();
		anim.SetBool("Damaged", false);
		anim.SetBool("Dead", true);
		isDead = true;
		Controller.walkingAudio.enabled = false;
		Controller.enabled = false;
		int num = CRandom.Range(0, deathClips.Length + 1);
		for (int i = 0; i < deathClips.Length; i++) {
			if (i == num) {
				audioSource.clip = deathClips[i];
			}
		}
		audioSource.Play();
		if (respawn) {
			// One random delay, between respawnTime.x and respawnTime.y (55 to 76 seconds by
			// default), is passed to both FadeBodyOut and Respawn.
			float time = CRandom.Range(respawnTime.x, respawnTime.y);
			// Drops happen only for respawning Spickets, when dropItem is set and CRandom.Range(1,
			// 3) returns 1.
			if (dropItem && CRandom.Range(1, 3) == 1) {
				MobDrop(dropID, dropAmount, transform.position);
			}
			FadeBodyOut(false, time);
			Invoke(nameof(Respawn), time);
		}
		gameObject.layer = 28;
	}

	void Respawn()
    {
		gameObject.layer = 20;
		transform.localPosition = respawnPos;
		anim.SetBool("Walking", true);
		anim.SetBool("Dead", false);
		isDead = false;
		Controller.walkingAudio.enabled = true;
		Controller.enabled = true;
		Controller.Allowed = true;
		Controller.Knockback = false;
		currentHealth = startingHealth;
		audioSource.Play();
	}

}

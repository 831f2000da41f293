/*
 * Tracks a mob's hit points and drives its Animator's Walking, Damaged and Dead flags. On death it
 * grants experience, moves the object off its living layer and either schedules a respawn or fades
 * the body out for good.
 */
using System;
using UnityEngine;

public class GweedHealth : BaseHealth
{
	protected override void Awake()
	{
		base.Awake();
		// Stored as a Vector2, so a respawned mob is placed at z = 0.
		this.respawnLocation = base.transform.position;
		this.aliveLayer = base.gameObject.layer;
		this.anim = base.GetComponent<Animator>();
		this.currentHealth = this.startingHealth;
	}

	public override int getHealth()
	{
		return this.currentHealth;
	}

	public override void TakeDamage(int amount)
	{
		// Ignores hits while dead, so Death runs once per life.
		if (this.isDead)
		{
			return;
		}
		this.currentHealth -= amount;
		this.anim.SetBool("Walking", false);
		this.anim.SetBool("Damaged", true);
		// The Damaged flag stays on for 0.2 seconds.
		base.Invoke("ResetDamage", 0.2f);
		CRandom.Range(1, 4);
		if (this.currentHealth <= 0)
		{
			this.Death();
		}
	}

	private void ResetDamage()
	{
		this.anim.SetBool("Damaged", false);
	}

	protected override void Death()
	{
		ExperienceManager.IncreaseExperience(5f);
		base.Death();
		this.anim.SetBool("Damaged", false);
		this.anim.SetBool("Dead", true);
		this.isDead = true;
		if (this.DestroyOnDeath)
		{
			UnityEngine.Object.Destroy(base.gameObject, this.DestroyTime);
		}
		// With the default range, the respawn delay falls between 300 and 320 seconds.
		float respawnTime = CRandom.Range(this.randomRespawnTime.x, this.randomRespawnTime.y);
		if (this.respawn)
		{
			base.Invoke("RespawnMob", respawnTime);
		}
		// RespawnMob restores the layer saved in Awake.
		base.gameObject.layer = 28;
		this.FadeBodyOut(!this.respawn, respawnTime);
	}

	private void RespawnMob()
	{
		// Undoes Death using the values captured in Awake.
		this.currentHealth = this.startingHealth;
		base.transform.position = this.respawnLocation;
		base.gameObject.layer = this.aliveLayer;
		this.anim.SetBool("Dead", false);
		this.isDead = false;
	}

	private Animator anim;

	public bool respawn;

	public Vector2 randomRespawnTime = new Vector2(300f, 320f);

	private Vector2 respawnLocation;

	private int aliveLayer;

	public bool DestroyOnDeath;

	public float DestroyTime = 8f;

	public int startingHealth = 71;

	public int currentHealth;

	public bool isDead;
}

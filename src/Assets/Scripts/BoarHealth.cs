using System;
using UnityEngine;

// Token: 0x0200026E RID: 622
public class BoarHealth : BaseHealth
{
	// Token: 0x06000EFE RID: 3838 RVA: 0x0006D00C File Offset: 0x0006B20C
	protected override void Awake()
	{
		base.Awake();
		this.Player = GameObject.FindGameObjectWithTag("Player");
		this.boarController = this.Boar.GetComponent<PassiveBoarController>();
		this.anim = base.GetComponent<Animator>();
		// Health starts at startingHealth, which is 50 by default.
		this.currentHealth = this.startingHealth;
	}

	// Token: 0x06000EFF RID: 3839 RVA: 0x0006D05C File Offset: 0x0006B25C
	public override int getHealth()
	{
		return this.currentHealth;
	}

	// Token: 0x06000F00 RID: 3840 RVA: 0x0006D064 File Offset: 0x0006B264
	public override void TakeDamage(int amount)
	{
		// Hits after death are ignored, so Death and its loot run only once.
		if (this.isDead)
		{
			return;
		}
		this.anim.SetBool("Walking", false);
		this.anim.SetBool("Damaged", true);
		// NotD ends the damaged pose after 0.2 s and sets the boar walking again.
		base.Invoke("NotD", 0.2f);
		// One of the hit sound objects is switched on here. AllHurtAudioFalse switches all three
		// off after 0.4 s.
		int num = CRandom.Range(1, 4);
		if (num == 1)
		{
			this.Hit1.SetActive(true);
		}
		if (num == 2)
		{
			this.Hit2.SetActive(true);
		}
		if (num == 3)
		{
			this.Hit3.SetActive(true);
		}
		base.Invoke("AllHurtAudioFalse", 0.4f);
		// With 50 health and hits of 20, health goes to 30, then 10, then -10. The third hit calls
		// Death.
		this.currentHealth -= amount;
		if (this.currentHealth <= 0)
		{
			this.Death();
		}
	}

	// Token: 0x06000F01 RID: 3841 RVA: 0x0006D130 File Offset: 0x0006B330
	public void NotD()
	{
		if (this.Player.transform.position.x > base.transform.position.x)
		{
			// The sign of maxSpeed is chosen from the side the player is on. When the x values are
			// equal, maxSpeed keeps its old value.
			this.boarController.maxSpeed = -4f;
		}
		else if (this.Player.transform.position.x < base.transform.position.x)
		{
			this.boarController.maxSpeed = 4f;
		}
		this.boarController.Allowed = true;
		this.boarController.Walking = true;
		this.anim.SetBool("Walking", true);
		this.anim.SetBool("Damaged", false);
	}

	// Token: 0x06000F02 RID: 3842 RVA: 0x0006D200 File Offset: 0x0006B400
	protected override void Death()
	{
		// Experience is granted before base.Death runs.
		ExperienceManager.IncreaseExperience(3f);
		base.Death();
		this.Audio.SetActive(false);
		float x = base.transform.position.x;
		float y = base.transform.position.y;
		int num = CRandom.Range(2, 5);
		int num2 = CRandom.Range(1, 2);
		for (int i = 0; i < num; i++)
		{
			// Every drop spawns 1 unit above the boar's position.
			Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Items/Raw Steak"), new Vector2(x, y + 1f), Quaternion.identity, true);
		}
		for (int j = 0; j < num2; j++)
		{
			Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Items/Boar Pelt"), new Vector2(x, y + 1f), Quaternion.identity, true);
		}
		this.AllHurtAudioFalse();
		// isDead is set here, and it is what blocks further TakeDamage calls.
		this.isDead = true;
		this.anim.SetTrigger("Dead");
		this.boarController.enabled = false;
		this.Die.SetActive(true);
		base.gameObject.layer = 28;
		this.FadeBodyOut();
	}

	// Token: 0x06000F03 RID: 3843 RVA: 0x0006D311 File Offset: 0x0006B511
	private void AllHurtAudioFalse()
	{
		this.Hit1.SetActive(false);
		this.Hit2.SetActive(false);
		this.Hit3.SetActive(false);
	}

	// Token: 0x0400130F RID: 4879
	public int startingHealth = 50;

	// Token: 0x04001310 RID: 4880
	private GameObject Player;

	// Token: 0x04001311 RID: 4881
	public int currentHealth;

	// Token: 0x04001312 RID: 4882
	public GameObject Boar;

	// Token: 0x04001313 RID: 4883
	public GameObject Audio;

	// Token: 0x04001314 RID: 4884
	private PassiveBoarController boarController;

	// Token: 0x04001315 RID: 4885
	private Animator anim;

	// Token: 0x04001316 RID: 4886
	public bool isDead;

	// Token: 0x04001317 RID: 4887
	public GameObject Hit1;

	// Token: 0x04001318 RID: 4888
	public GameObject Hit2;

	// Token: 0x04001319 RID: 4889
	public GameObject Hit3;

	// Token: 0x0400131A RID: 4890
	public GameObject Die;
}

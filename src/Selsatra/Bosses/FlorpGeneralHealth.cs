/*
 * Tracks the boss's health and runs its death sequence. Each hit pulses a hurt animation, updates
 * the boss bar and plays a hurt clip, while a 3 s timer regenerates one point at a time. At zero,
 * Death records progress, frees the caged villagers and disables the controller. It then schedules
 * the ending video and the changes to the bar and the music on timers.
 */
using UnityEngine;
using VelsaVel.EasyInventory;

public class FlorpGeneralHealth : BaseHealth
{
	public static FlorpGeneralHealth instance;
	AudioSource audioSource;
	public AudioClip[] dieAudio;
	public AudioClip[] hurtAudio;

	FlorpGeneralController controller;
	FlorpGeneral dialogue;

	Animator anim;

	[Header("Stats"), Space(6)]
	public int startingHealth = 500;
	public int currentHealth;

	bool isDead;

	[Header("Boss Music"), Space(6)]
	public AudioClip florpBossMusic;
	public AudioClip hillsMusic;

	public GameObject baricade;
	public GameObject cageVillagers;
	public GameObject freeVillagers;
	public GameObject cageDoor;

	public bool active;

	protected override void Awake()
	{
		base.Awake();

		instance = this;

		Invoke(nameof(NoFree), 0.1f);

		audioSource = GetComponent<AudioSource>();
		controller = GetComponent<FlorpGeneralController>();
		dialogue = GetComponent<FlorpGeneral>();
		anim = GetComponent<Animator>();

		currentHealth = startingHealth;

		InvokeRepeating(nameof(HealthRegen), 3f, 3f);
	}

	void NoFree()
	{
		freeVillagers.SetActive(false);
	}

	void HealthRegen()
	{
		// Regeneration stops at startingHealth and never revives a dead boss; e.g. from 490 it
		// takes 30 s to refill to 500.
		if (currentHealth < startingHealth && currentHealth > 0)
		{
			currentHealth += 1;
		}
	}

	public override int getHealth()
	{
		return currentHealth;
	}

	public override void TakeDamage(int amount)
	{
		// isDead is set inside Death, so hits after death skip animation, audio and a second Death
		// call.
		if (isDead) return;

		anim.SetBool("Damaged", true);
		// NotD clears the flag 0.2 s later, giving each hit a short Damaged pulse.
		Invoke(nameof(NotD), 0.2f);

		currentHealth -= amount;

		HurtAudio();

		StaticDisplay.SetBossHealthBar(currentHealth, (float)startingHealth);

		if (currentHealth <= 0)
		{
			Death();
		}
	}

	public void NotD()
	{
		anim.SetBool("Damaged", false);
	}

	#region Boss Bar

	public void OpenBar()
	{
		StaticDisplay.SetBossHealthBar(currentHealth, (float)startingHealth);

		BossMusic();
	}

	public void BossMusic()
	{
		AudioHandler.instance.ChangeAudio(florpBossMusic);
	}


	public void CloseBar()
	{
		// Make health bar dissapear..
		StaticDisplay.SetBossHealthBar();

		// When called from Death, this swaps in the hills music 7 s after death: 1 s until
		// CloseBar runs, then 6 s more.
		Invoke(nameof(HillsMusic), 6f);
	}
	#endregion
	void HillsMusic()
	{
		AudioHandler.instance.ChangeAudio(hillsMusic);
	}

	protected override void Death()
	{
		PlayerInventory.OnGameCompletedCheck();

		ExperienceManager.IncreaseExperience(100f);
		StatsAndAchievements.getInstance.killedGeneral = true;

		if (dialogue != null)
		{
			dialogue.Checkpoint(false);
		}

		base.Death();

		DealWithFlorps();

		Invoke(nameof(PlayMovie), 1f);

		active = false;
		Vector2 position = transform.position;
		ItemDatabase.InstantiateItemPrefab(194, position);

		isDead = true;

		Invoke(nameof(CloseBar), 1f);

		// Shows the final value on the bar, which CloseBar hides one second later.
		StaticDisplay.SetBossHealthBar(currentHealth, (float)startingHealth);

		anim.SetBool("Damaged", false);
		anim.SetBool("Dead", true);

		controller.walkAudioSource.volume = 0;
		controller.jumpAudioSource.volume = 0;

		controller.walkAudioSource.enabled = false;
		controller.jumpAudioSource.enabled = false;

		// Disabling the controller stops its FixedUpdate, so the body no longer walks or flips.
		controller.enabled = false;

		DieAudio();

		gameObject.layer = 28; // Cosmetics

		FadeBodyOut();
		Invoke(nameof(DisableInventory), 0.5f);
	}

	/// <summary>
	/// Passing touchDoor as false leaves the cage door where it is while still applying the other
	/// post-fight changes.
	/// </summary>
	public void DealWithFlorps(bool touchDoor = true)
	{
		DeactivateQuests();

		FlorpsManager.MoveAllFlorpsToCoreCave();
		baricade.SetActive(true);

		cageVillagers.SetActive(false);

		freeVillagers.SetActive(true);

		if (touchDoor)
		{
			cageDoor.transform.localPosition = new Vector2(-0.645f, -1.582f);
		}
	}

	void DeactivateQuests()
	{
		if (Lumberjack.Instance != null)
		{
			Lumberjack.Instance.ActiveQuestIndex = 0;
		}

		if (RokzinChief.Instance != null)
		{
			RokzinChief.Instance.ActiveQuestIndex = 0;
		}
	}
	void PlayMovie()
	{
		dialogue.EndQuest();
		GameData.instance.Save();

		VideoManager.PlayVideo("ending-1", true);
	}

	void DisableInventory()
	{

	}

	void EnableInventory()
	{

	}

	public void DieAudio()
	{
		audioSource.clip = dieAudio.GetRandomItem();
		audioSource.Play();
	}

	public void HurtAudio()
	{
		audioSource.clip = hurtAudio.GetRandomItem();
		audioSource.Play();
	}
}

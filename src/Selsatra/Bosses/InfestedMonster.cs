/*
 * Runs a mushroom boss fight. The object hides itself shortly after load, and Activate later grows
 * it in from zero scale with intro audio, full health and the health bar. While it is alive,
 * repeating timers keep it inside a fixed x range, re-roll walking, following and attack type
 * every 3.5 s, and check whether the player is close. Near the player it attacks or, when the
 * rolled type allows, spits spike balls or summons minions. A player respawn refills its health;
 * death swaps the checkpoints back, restores the earlier music and saves.
 */
using System.Collections;
using System.Collections.Generic;
using VelsaVel.EasyAudio;
using MEC;
using UnityEngine;

public class InfestedMonster : Creature
{
	[Header("Misc")]
	public AudioSource walkAudio;

	[Space(6)]
	public float walkSpeed = 7.5f;

	[Space(6)]
	public BossAttackType attackType;

	[Space(8)]
	public Animator vine1;
	public Animator vine2;

	[Space(6)]
	public GameObject bossCheckpoint;
	public GameObject sceneCheckpoint;

	public GameObject spikeBall;
	public GameObject infestedMinion;

	[Space(6), Header("Cinematic intro"), SerializeField]
	private AudioClip cinematicIntroClip;
	[SerializeField, Range(0f, 1f)] private float cinematicIntroClipVolume = 0.5f;
	[Space(2), SerializeField] private AudioClip wakeUpClip;
	[SerializeField, Range(0f, 1f)] private float wakeUpClipVolume = 0.8f;

	[Space(6), Header("Death"), SerializeField]
	private AudioClip[] extraDeathClips;
	[SerializeField, Range(0f, 1f)] private float extraDeathClipsVolume = 0.8f;

	[Space(2), SerializeField]
	private AudioClip bossMusic;
	private AudioClip originalMusic;

	private bool jumpCooled = true;

	private bool followPlayer = true;



	private bool walk;
	private bool tooClose;
	private int direction;

	private bool active;
	private bool spitting;

	private float spitTimer;

	public static InfestedMonster Instance { get; private set; }
	/// <summary>
	/// Example: at x = -870 the boss is out of range and boundsDirection returns 1; at x = -780 it
	/// returns -1.
	/// </summary>
	private bool inBounds => Position.x > -858.88 && Position.x < -785.14;
	private int boundsDirection
	{
		get
		{
			if (Position.x < -858.88)
				return 1;
			return -1;
		}
	}

	private Vector2 Scale
	{
		get => transform.localScale;
		set => transform.localScale = new Vector3(value.x, value.y, 1f);
	}

	private bool IsActivating => activateHandle.IsRunning;
	private bool IsFightActive => gameObject.activeSelf && health > 0;

	#region Monobehaviour Methods

	protected override void Awake()
	{
		Instance = this;
		base.Awake();

		Invoke(nameof(Disable), 0.5f);

		InvokeRepeating(nameof(GetCoords), 0.5f, 0.5f);
		InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);

		InvokeRepeating(nameof(Randomize), 3.5f, 3.5f); // cute name

		// Unsubscribed in OnDestroy so the static event stops calling into a destroyed boss.
		Player.onPlayerRespawn += OnPlayerRespawn;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Player.onPlayerRespawn -= OnPlayerRespawn;
	}

	#endregion

	#region Callbacks

	private void OnPlayerRespawn()
	{
		// A respawn during a live fight refills the boss's health; before activation the object is
		// inactive, and after death health is zero, so nothing happens then.
		if (IsFightActive)
			ResetFight();
	}

	private void ResetFight()
	{
		health = StartingHealth;
		StaticDisplay.SetBossHealthBar(health, StartingHealth);
	}

	#endregion

	void Disable()
	{
		gameObject.SetActive(false);

		vine1.SetBool("open", true);
		vine2.SetBool("open", true);
	}

	/// <summary>
	/// Used to preactivate the boss and open the vines
	/// Avoid using this method unless it is to close the vines after destroying the vines by an event
	/// </summary>
	public void PreActivate()
	{
		if (!active)
		{
			// The current track is kept so ResetMusic can return to it after the boss dies.
			originalMusic = AudioHandler.instance.musicTrack.clip;
			AudioHandler.instance.ChangeAudio(bossMusic);

			bossCheckpoint.SetActive(true);
			sceneCheckpoint.SetActive(false);
		}
	}

	private CoroutineHandle activateHandle;

	public void Activate(Vector2 position)
	{
		if (!active)
		{
			activateHandle = Timing.RunCoroutineSingleton(ActivateWork(position), activateHandle);
		}
	}

	private IEnumerator<float> ActivateWork(Vector2 position)
	{
		Position = position + new Vector2(0, 1.9f);

		Vector2 startScale = Vector2.zero;
		Vector2 targetScale = Scale;

		Scale = startScale;

		EasyAudioCore.PlayClip(
			cinematicIntroClip,
			cinematicIntroClipVolume,
			VelsaVel.EasyAudio.AudioType.CinematicAndVoiceOver,
			1f,
			true,
			false,
			""
		);
		yield return Timing.WaitForSeconds(0.5f);

		EasyAudioCore.PlayClip(
			wakeUpClip,
			wakeUpClipVolume,
			VelsaVel.EasyAudio.AudioType.Creature,
			parent: transform
		);

		// Health is restored and the object shown only after the half-second intro delay.
		health = maxHealth;

		gameObject.SetActive(true);

		active = true;

		// Lerp into normal state
		float elapsedTime = 0f;
		float scaleTime = 1f;

		while (elapsedTime < scaleTime)
		{
			// Smoothly interpolate between the start and target scales
			Scale = Vector2.Lerp(startScale, targetScale, elapsedTime / scaleTime);
			elapsedTime += Time.deltaTime;
			yield return Timing.WaitForOneFrame;
		}

		// Ensure the scale is set to the target at the end of the animation
		Scale = targetScale;

		// Show health bar
		yield return Timing.WaitForSeconds(0.5f);

		StaticDisplay.SetBossHealthBar(health, maxHealth);

		Lumberjack.Instance?.FocusActiveQuest();
	}

	public void CloseVines()
	{
		vine1.SetBool("open", false);
		vine2.SetBool("open", false);
	}

	protected override void PhysicsUpdate()
	{
		base.PhysicsUpdate();

		if (gameObject.activeSelf)
		{
			// While the fight runs, active keeps the vines closed; once Die clears it, they
			// reopen.
			vine1.SetBool("open", !active);
			vine2.SetBool("open", !active);
		}

		if (health <= 0)
		{
			return;
		}

		// tooClose feeds direction-following in GetCoords and the spit trigger in Update.
		tooClose = ExtraFunctions.Overlap(PlayerPos, Position, 25f);
	}

	// FOR RANDOMIZING..
	void GetCoords()
	{
		// Move character if out of bounds

		if (!inBounds)
		{
			// Out-of-range steering takes priority, and Randomize also leaves direction alone
			// outside the range, so the boss walks back in.
			direction = boundsDirection;
			return;
		}

		if (tooClose && followPlayer)
		{
			direction = ExtraFunctions.FindDirection(Position, PlayerPos);
		}
	}

	void FixedUpdate()
	{
		// Any of these skips movement for this step, including the stuck-jump check below.
		if (IsActivating || health <= 0 || playerHealth <= 0 || attacking || spitting || !walk)
		{
			Walk(walkAudio: walkAudio.gameObject);
			return;
		}

		if (followPlayer)
		{
			walkSpeed = 7.5f;
		}
		else
		{
			walkSpeed = 5;
		}

		if (walk && !tooClose || tooClose)
		{
			Walk(walkSpeed, direction, walkAudio.gameObject);

			FlipWork();
		}

		else
		{
			Walk(walkAudio: walkAudio.gameObject);
			SetBoolAnim("Sprinting", false);
		}

		// A horizontal speed under 1 while trying to walk counts as blocked, so the boss hops;
		// ResetJump re-arms this 0.25 s later.
		if (jumpCooled && primativeVelocityAbs.x < 1 && walk)
		{
			Jump();
		}
	}

	void Jump()
	{
		EasyAudioCore.PlayClip("jump", type: VelsaVel.EasyAudio.AudioType.Creature, parent: transform);

		rigidbody2d.AddForce(new Vector2(0, 500f));

		Invoke(nameof(ResetJump), 0.25f);
		jumpCooled = false;
	}

	void ResetJump()
	{
		jumpCooled = true;
	}

	protected override void Update()
	{
		if (!IsActivating && health > 0)
		{
			// Spitting needs more than 1.5 s since the last volley finished spawning, the player
			// nearby, and a rolled type of Spit or Summon.
			if (spitTimer > 1.5f && tooClose && !spitting)
				if (attackType == BossAttackType.Spit || attackType == BossAttackType.Summon)
					Spit();
		}

		base.Update();

		// The timer is zeroed only at the end of SpitStuffWork, so it keeps counting through the
		// whole spit.
		spitTimer += Time.deltaTime;
	}

	protected override void Attack()
	{
		if (!spitting)
		{
			base.Attack();
		}
	}

	void Spit()
	{
		spitting = true;

		// Turns to face the player before the spit animation starts.
		if (facingRight && CMath.DirectionX(Position, PlayerPos) < 0 || !facingRight && CMath.DirectionX(Position, PlayerPos) > 0)
		{
			Flip();
		}

		SetBoolAnim("Spitting", true);
	}

	public void SpitAudio()
	{
		PlayAudio(ClipType.Regular);
	}

	public void SpitStuff()
	{
		StartCoroutine(SpitStuffWork());
	}

	IEnumerator SpitStuffWork()
	{
		if (attackType == BossAttackType.Spit)
		{
			for (int i = 0; i < CRandom.RangeS(4, 8); i++)
			{
				Extras.InstantiateObject(spikeBall, Position);
				yield return new WaitForSeconds(CRandom.Range(0.01f, 0.02f));
			}
		}

		if (attackType == BossAttackType.Summon)
		{
			for (int i = 0; i < CRandom.RangeS(4, 7); i++)
			{
				Extras.InstantiateObject(infestedMinion, Position);
				yield return new WaitForSeconds(CRandom.Range(0.01f, 0.02f));
			}
		}

		spitTimer = 0f;
	}

	public override void TakeDamage(int amount)
	{
		// The bar is set from health minus the hit before base applies it, so it shows the
		// post-hit value; e.g. 300 health and 25 damage show 275. Any hit then forces walking and
		// following the player.
		StaticDisplay.SetBossHealthBar(health - amount, maxHealth);
		base.TakeDamage(amount);

		walk = true;
		followPlayer = true;
	}

	protected override void Die()
	{
		base.Die();

		if (Lumberjack.Instance != null)
		{
			Lumberjack.Instance.MonsterKilled = true;
		}

		StatsAndAchievements.getInstance.killedShroomBoss = true;

		bossCheckpoint.SetActive(false);
		sceneCheckpoint.SetActive(true);
		active = false;

		// CloseBar hides the bar after 1 s, then restores the music 1 s later and saves.
		Invoke(nameof(CloseBar), 1f);

		foreach (var clip in extraDeathClips)
		{
			EasyAudioCore.PlayClip(
				clip,
				extraDeathClipsVolume,
				VelsaVel.EasyAudio.AudioType.Creature,
				maxDistance: 0.5f,
				parent: transform
			);
		}
		StaticDisplay.SetBossHealthBar(health, maxHealth);
	}

	public void CloseBar()
	{
		// Make health bar dissapear..
		StaticDisplay.SetBossHealthBar();
		Invoke(nameof(ResetMusic), 1f);

		GameData.instance.Save();
	}

	private void ResetMusic()
	{
		AudioHandler.instance.ChangeAudio(originalMusic);
	}

	public void ResetSpit()
	{
		// The type is re-rolled before spitting is cleared, so the next spit check uses the new
		// type.
		RandomizeAttack();
		spitting = false;
		SetBoolAnim("Spitting", false);
	}

	void Randomize()
	{
		walk = CRandom.Boolean(2, 3);
		followPlayer = CRandom.Bool;

		if (inBounds)
		{
			direction = CRandom.Direction;
		}

		RandomizeAttack();
	}

	void RandomizeAttack()
	{
		int ran = CRandom.RangeS(0, 4);

		// When the health ratio is above 0.5 and the roll is 2, a second draw replaces it. Rolls
		// of 0 and 3 both become Charge, and any other roll picks its type by numeric value, e.g.
		// 1 becomes (BossAttackType)1.
		if (health / maxHealth > 0.5f && ran == 2)
		{
			ran = CRandom.Number(0, 1);
		}

		if (ran == 0 || ran == 3)
		{
			attackType = BossAttackType.Charge;
		}
		else
		{
			attackType = (BossAttackType)ran;
		}
	}
}

/*
 * Drives a creature that appears while a static active flag is set, walks toward the player and
 * distorts the main camera's chromatic aberration. Awake caches components and the original
 * aberration value, then starts two polling loops: PhysicsUpdate shows or hides the object and
 * fires a one-time scare when the player gets close, while EffectCheck starts short flicker
 * bursts. FixedUpdate switches the music, marks the creature as seen and moves it. The two
 * coroutines share the flickering and massiveFlickering flags, which keep bursts from overlapping,
 * and every burst ends by restoring the cached aberration.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.ImageEffects;

public class CreepyDude : MonoBehaviour
{
	/// <summary>
	/// True while the player position lies within the scene renderer; this gates movement, music
	/// and the show/hide logic.
	/// </summary>
	private bool playerInScene
	{
		get
		{
			return this.scene.Contains(GameInfo.playerPos);
		}
	}

	/// <summary>
	/// Resets the three static flags, which otherwise keep their values outside any one instance.
	/// </summary>
	public static void ClearStatics()
	{
		CreepyDude.active = false;
		CreepyDude.seen = false;
		CreepyDude.angry = false;
	}

	private void Awake()
	{
		// Registers this object as the single shared instance that the static helpers
		// SetDreamMoneyBag and ResetEffect act on.
		CreepyDude.instance = this;
		this.audioSource = base.GetComponent<AudioSource>();
		this.walkAudio = base.transform.GetChild(0).GetComponent<AudioSource>();
		this.rigidBody = base.GetComponent<Rigidbody2D>();
		this.anim = base.GetComponent<Animator>();
		this.darkEffect = Camera.main.GetComponent<VignetteAndChromaticAberration>();
		// Cached so every flicker can return the camera to its starting aberration.
		this.darkEffectOrigValue = this.darkEffect.chromaticAberration;
		this.walkSpeed = CRandom.Range(3.5f, 4.5f);
		// Polls at a coarse rate: distance checks every 0.1 s, and flicker checks every 0.7 s
		// after a 1 s delay.
		base.InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
		base.InvokeRepeating("EffectCheck", 1f, 0.7f);
	}

	/// <summary>
	/// Needs Awake to have run, since it goes through the static instance. The decimal amount is
	/// truncated by the int cast.
	/// </summary>
	internal static void SetDreamMoneyBag(decimal cash)
	{
		CreepyDude.instance.dreamMoneyBag.amount = (int)cash;
		CreepyDude.instance.dreamMoneyBag.gameObject.SetActiveSafe(true);
	}

	private void EffectCheck()
	{
		// When hidden, any running burst is stopped and both flags are cleared, so a later
		// activation can flicker again.
		if (!base.gameObject.activeSelf)
		{
			base.StopAllCoroutines();
			this.flickering = false;
			this.massiveFlickering = false;
			return;
		}
		if (this.massiveFlickering || this.flickering)
		{
			return;
		}
		// Flickers either when active with the player in the scene, or when dreaming once the
		// creature has been seen.
		if ((this.playerInScene && CreepyDude.active) || (GameInfo.dreaming && CreepyDude.seen))
		{
			base.StopCoroutine(this.FlickerEffect());
			base.StartCoroutine(this.FlickerEffect());
		}
	}

	/// <summary>
	/// Stops every burst, re-arms the close-range scare and restores the cached aberration. It does
	/// nothing before any instance exists.
	/// </summary>
	public static void ResetEffect()
	{
		if (CreepyDude.instance == null)
		{
			return;
		}
		CreepyDude.instance.StopAllCoroutines();
		CreepyDude.instance.flickering = false;
		CreepyDude.instance.massiveFlickering = false;
		CreepyDude.instance.massiveFlickerUsed = false;
		CreepyDude.instance.darkEffect.chromaticAberration = CreepyDude.instance.darkEffectOrigValue;
	}

	private void PhysicsUpdate()
	{
		// While inactive, the object only hides itself once the player is outside its scene.
		if (!CreepyDude.active)
		{
			if (!this.playerInScene)
			{
				base.gameObject.SetActiveSafe(false);
			}
			return;
		}
		// Re-shows the object while the player is elsewhere and signals a scene change.
		if (CreepyDude.active && !base.gameObject.activeSelf && !this.playerInScene)
		{
			base.gameObject.SetActive(true);
			EventManager.SignalSceneChanged();
		}
		this.direction = CMath.DirectionX(base.transform.position, GameInfo.playerPos);
		// The near range is 12 units; this drives walking in FixedUpdate and re-arming the scare.
		this.nearPlayer = CMath.Overlap(base.transform.position, GameInfo.playerPos, 4f * 3f);
		// Within the tighter 7-unit range, the scare plays once. Starting the massive burst also
		// clears the normal flicker flag.
		if (base.gameObject.activeInHierarchy && !this.massiveFlickerUsed && CMath.Overlap(base.transform.position, GameInfo.playerPos, 7f))
		{
			base.StopCoroutine(this.FlickerEffect());
			this.flickering = false;
			base.StartCoroutine(this.MassiveFlickerEffect());
			this.audioSource.clip = this.scareClip;
			this.audioSource.Play();
			DialogueDisplay.SetBarDisplay(Speaker.Creep, "You stole my money...");
			this.massiveFlickerUsed = true;
		}
		// Re-arms the scare only after the player leaves the 12-unit range, so lingering between 7
		// and 12 units cannot retrigger it.
		if (!this.nearPlayer)
		{
			this.massiveFlickerUsed = false;
		}
	}

	private void FixedUpdate()
	{
		if (!CreepyDude.active || !this.playerInScene)
		{
			return;
		}
		if (CreepyDude.active && this.playerInScene)
		{
			// Swaps tracks only on a change, so the music is not restarted every physics step.
			if (AudioHandler.instance.musicTrack.clip != this.darkMusic)
			{
				AudioHandler.instance.ChangeAudio(this.darkMusic);
			}
			CreepyDude.seen = true;
		}
		// Walks only while near but not already touching the player's collider; atPlayer is
		// maintained by the trigger callbacks.
		if (this.nearPlayer && !this.atPlayer)
		{
			this.rigidBody.velocity = new Vector2(this.walkSpeed * (float)this.direction, this.rigidBody.velocity.y);
			this.walkAudio.gameObject.SetActiveSafe(true);
			this.anim.SetBool("Walking", true);
			this.FlipWork();
			return;
		}
		this.walkAudio.gameObject.SetActiveSafe(false);
		this.anim.SetBool("Walking", false);
	}

	/// <summary>
	/// Makes one to three short aberration spikes, each about 5 to 20 ms apart, and always ends on
	/// the original value. The bonus is 10, or 25 when dreaming, so with an original of 0 the first
	/// spike falls between 10 and 20.
	/// </summary>
	private IEnumerator FlickerEffect()
	{
		this.flickering = true;
		float bonus = 10f;
		if (GameInfo.dreaming)
		{
			bonus += 15f;
		}
		yield return new WaitForSeconds(CRandom.Range(0.005f, 0.02f));
		this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + bonus, this.darkEffectOrigValue + bonus * 2f);
		yield return new WaitForSeconds(CRandom.Range(0.005f, 0.02f));
		this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + bonus, bonus * 2f);
		yield return new WaitForSeconds(CRandom.Range(0.005f, 0.02f));
		this.darkEffect.chromaticAberration = this.darkEffectOrigValue;
		if (CRandom.Bool)
		{
			yield return new WaitForSeconds(CRandom.Range(0.005f, 0.02f));
			this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + bonus, bonus * 2f);
			yield return new WaitForSeconds(CRandom.Range(0.005f, 0.02f));
			this.darkEffect.chromaticAberration = this.darkEffectOrigValue;
			if (CRandom.Bool)
			{
				yield return new WaitForSeconds(CRandom.Range(0.005f, 0.02f));
				this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + bonus, bonus * 2f);
				yield return new WaitForSeconds(CRandom.Range(0.005f, 0.02f));
				this.darkEffect.chromaticAberration = this.darkEffectOrigValue;
			}
		}
		this.flickering = false;
		yield break;
	}

	/// <summary>
	/// Two phases of rapid oscillation between +60..75 and +40..45 above the original value. The
	/// first runs maxTimes+1 times; then the sun is forced to sleep and 41 more passes follow
	/// before the aberration is restored and the dialogue bar is hidden.
	/// </summary>
	private IEnumerator MassiveFlickerEffect()
	{
		this.massiveFlickering = true;
		int times = 0;
		int maxTimes = CRandom.Range(12, 20);
		while (times <= maxTimes)
		{
			yield return new WaitForSeconds(CRandom.Range(0.001f, 0.01f));
			this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + 60f, this.darkEffectOrigValue + 75f);
			yield return new WaitForSeconds(CRandom.Range(0.001f, 0.01f));
			this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + 40f, this.darkEffectOrigValue + 45f);
			times++;
			yield return null;
		}
		Sun.ForceSleep();
		times = 0;
		maxTimes = 40;
		while (times <= maxTimes)
		{
			yield return new WaitForSeconds(CRandom.Range(0.001f, 0.01f));
			this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + 60f, this.darkEffectOrigValue + 75f);
			yield return new WaitForSeconds(CRandom.Range(0.001f, 0.01f));
			this.darkEffect.chromaticAberration = CRandom.Range(this.darkEffectOrigValue + 40f, this.darkEffectOrigValue + 45f);
			times++;
			yield return null;
		}
		this.darkEffect.chromaticAberration = this.darkEffectOrigValue;
		DialogueDisplay.SetBarActive(false);
		this.massiveFlickering = false;
		yield break;
	}

	private void FlipWork()
	{
		// Flips only when the movement direction disagrees with the facing; a direction of 0 keeps
		// the current facing.
		if ((this.direction > 0 && !this.facingRight) || (this.direction < 0 && this.facingRight))
		{
			this.Flip();
		}
	}

	private void Flip()
	{
		this.facingRight = !this.facingRight;
		// Mirrors the sprite by negating the x scale, which keeps it in step with facingRight.
		base.transform.localScale = new Vector3(base.transform.localScale.x * -1f, base.transform.localScale.y, base.transform.localScale.z);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			this.atPlayer = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			this.atPlayer = false;
		}
	}

	public static CreepyDude instance;

	public AudioClip[] savedAudio = new AudioClip[5];

	public StealMoney dreamMoneyBag;

	public SpriteRenderer scene;

	public bool facingRight;

	public AudioClip scareClip;

	public AudioClip darkMusic;

	private VignetteAndChromaticAberration darkEffect;

	private float darkEffectOrigValue;

	private bool flickering;

	private AudioSource audioSource;

	private AudioSource walkAudio;

	private Rigidbody2D rigidBody;

	private Animator anim;

	private int direction;

	private float walkSpeed;

	private bool nearPlayer;

	private bool atPlayer;

	private bool massiveFlickerUsed;

	private bool massiveFlickering;

	public static bool active;

	public static bool seen;

	public static bool angry;
}

/*
 * Runs a creature's scare, flee and audio behaviour, steering relative to either the player or a
 * home object. ScareCheck polls every 0.2 s and sets the Scared and Flee flags from player-layer
 * overlap circles. FixedUpdate acts on them, with a jump for Scared and a run for Flee, and also
 * updates grounding, bounds and animation. CordsLoop refreshes followX toward the current follow
 * object every 0.5 s. Knockback blocks all steering for knockTime.
 */
using System;
using UnityEngine;

public class GweedController : BaseController
{
	protected override void Awake()
	{
		base.Awake();
		this.Player = GameObject.FindGameObjectWithTag("Player");
		// The home object is looked up by its "GH" tag; the creature jumps toward it once out of
		// bounds.
		this.Home = GameObject.FindGameObjectWithTag("GH");
		this.followObject = this.Player;
	}

	protected override void Start()
	{
		base.Start();
		this.anim = base.GetComponent<Animator>();
		this.rigidbody2d = base.GetComponent<Rigidbody2D>();
		this.audioSource = base.GetComponent<AudioSource>();
		this.Health = base.GetComponent<GweedHealth>();
		base.Invoke("ScareCheck", 1f);
		base.Invoke("RandomAudio", 1f);
		base.Invoke("CordsLoop", 1f);
	}

	private void FixedUpdate()
	{
		if (this.Allowed && this.Health.currentHealth > 0)
		{
			if (this.Scared)
			{
				// A jump is applied only when grounded, but Scared is still cleared afterward, so
				// an airborne scare is dropped.
				if (this.grounded)
				{
					if (!this.audioSource.isPlaying)
					{
						this.audioSource.clip = this.jumpAudio;
						this.audioSource.Play();
					}
					// In bounds, the creature jumps away from the player. Out of bounds, it
					// retargets home and jumps toward it. Prefab instances always target the
					// player and jump along followX.
					if (this.inBounds && !this.prefab)
					{
						this.followObject = this.Player;
						this.rigidbody2d.AddForce(new Vector2(this.frightForce.x * (float)(this.followX * -1), this.frightForce.y));
					}
					else if (!this.inBounds && !this.prefab)
					{
						this.followObject = this.Home;
						this.rigidbody2d.AddForce(new Vector2(this.frightForce.x * (float)this.followX, this.frightForce.y));
					}
					else
					{
						this.followObject = this.Player;
						this.rigidbody2d.AddForce(new Vector2(this.frightForce.x * (float)this.followX, this.frightForce.y));
					}
				}
				// Restarts the polling timer so the next scare test comes a full 0.2 s after this
				// jump.
				base.CancelInvoke("ScareCheck");
				base.Invoke("ScareCheck", 0.2f);
				this.Scared = false;
			}
			else if (this.Flee)
			{
				if (this.inBounds && !this.prefab)
				{
					this.Walk(this.maxSpeed, this.followX * -1);
				}
				else
				{
					this.Walk(this.maxSpeed, this.followX);
				}
			}
			if (this.facingRight && this.rigidbody2d.velocity.x < -0.2f)
			{
				this.Flip();
			}
			else if (!this.facingRight && this.rigidbody2d.velocity.x > 0.2f)
			{
				this.Flip();
			}
		}
		this.grounded = Physics2D.OverlapCircle(base.transform.position, 1f, this.ground);
		// inBounds also requires edgeCool, so after a crossing of the edge it stays false until
		// ResetEdge runs 4 s later.
		if (base.transform.localPosition.x > this.minAndMaxCords.x && base.transform.localPosition.x < this.minAndMaxCords.y && this.edgeCool)
		{
			this.inBounds = true;
		}
		else
		{
			this.inBounds = false;
		}
		if (this.rigidbody2d.velocity.x > 0.5f || this.rigidbody2d.velocity.x < -0.5f)
		{
			this.anim.SetBool("Walking", true);
		}
		else
		{
			this.anim.SetBool("Walking", false);
		}
		// Converts the flag set by ApplyKnockback into a timed lock on Allowed, which ResetK
		// lifts.
		if (this.Knockback)
		{
			this.Allowed = false;
			base.Invoke("ResetK", this.knockTime);
			this.Knockback = false;
		}
	}

	public override void ApplyKnockback()
	{
		this.Knockback = true;
	}

	private void ResetK()
	{
		this.Allowed = true;
	}

	private void RandomAudio()
	{
		if (base.gameObject.activeSelf && this.Health.currentHealth > 0 && !this.audioSource.isPlaying)
		{
			// Picks one of the three idle clips, assuming the range excludes its upper bound.
			int clipIndex = CRandom.Range(1, 4);
			if (clipIndex == 1)
			{
				this.audioSource.clip = this.idleAudio1;
			}
			if (clipIndex == 2)
			{
				this.audioSource.clip = this.idleAudio2;
			}
			if (clipIndex == 3)
			{
				this.audioSource.clip = this.idleAudio3;
			}
			this.audioSource.Play();
		}
		base.Invoke("RandomAudio", CRandom.Range(3f, 5f));
	}

	private void Walk(float speed, int direction)
	{
		this.rigidbody2d.velocity = new Vector2(speed * (float)direction, this.rigidbody2d.velocity.y);
	}

	/// <summary>
	/// followX reflects the follow object as of the last check, so it can lag a retarget by up to
	/// 0.5 s.
	/// </summary>
	private void CordsCheck(GameObject whoToFollow)
	{
		this.followX = this.Direction(whoToFollow);
		base.Invoke("CordsLoop", 0.5f);
	}

	private void CordsLoop()
	{
		this.CordsCheck(this.followObject);
	}

	private void ScareCheck()
	{
		if (this.Health.currentHealth > 0)
		{
			if (!this.Scared)
			{
				// The scare radius is half of scareRadius; with scareRadius 10, a scare happens at
				// 5, the spot sound at 13 and fleeing at 15.
				this.Scared = Physics2D.OverlapCircle(base.transform.position, this.scareRadius - this.scareRadius / 2f, this.playerLayer);
			}
			this.Flee = Physics2D.OverlapCircle(base.transform.position, this.scareRadius + 5f, this.playerLayer);
			// The spot sound is rate-limited to once per 5 s through cooled.
			if (Physics2D.OverlapCircle(base.transform.position, this.scareRadius + 3f, this.playerLayer) && this.cooled && !this.audioSource.isPlaying)
			{
				this.audioSource.clip = this.spotAudio;
				this.audioSource.Play();
				base.Invoke("ResetCool", 5f);
				this.cooled = false;
			}
			if ((base.transform.localPosition.x < this.minAndMaxCords.x || base.transform.localPosition.x > this.minAndMaxCords.y) && this.edgeCool)
			{
				base.Invoke("ResetEdge", 4f);
				this.edgeCool = false;
			}
		}
		base.Invoke("ScareCheck", 0.2f);
	}

	private void ResetCool()
	{
		this.cooled = true;
	}

	private void ResetEdge()
	{
		this.edgeCool = true;
	}

	private void Flip()
	{
		this.facingRight = !this.facingRight;
		Vector3 localScale = base.transform.localScale;
		base.transform.localScale = new Vector3(localScale.x * -1f, localScale.y, localScale.z);
	}

	/// <summary>
	/// Returns 1 if the target is to the right, -1 if it is to the left and 0 if the x positions
	/// are equal.
	/// </summary>
	public int Direction(GameObject whatToFollow)
	{
		float flwX = whatToFollow.transform.position.x;
		float mobX = base.transform.position.x;
		int followX = 0;
		if (flwX > mobX)
		{
			followX = 1;
		}
		else if (flwX < mobX)
		{
			followX = -1;
		}
		return followX;
	}

	private Animator anim;

	public bool facingRight;

	public float maxSpeed;

	public float scareRadius;

	public Vector2 frightForce;

	public Vector2 minAndMaxCords;

	private bool Allowed = true;

	private GameObject Player;

	private Rigidbody2D rigidbody2d;

	private AudioSource audioSource;

	private GweedHealth Health;

	private GameObject Home;

	private bool Scared;

	private bool Flee;

	private bool grounded;

	private bool cooled = true;

	private bool inBounds = true;

	private bool edgeCool = true;

	private int followX;

	public bool prefab;

	public bool Knockback;

	public LayerMask playerLayer;

	public LayerMask ground;

	public GameObject followObject;

	public AudioClip spotAudio;

	public AudioClip jumpAudio;

	public AudioClip idleAudio1;

	public AudioClip idleAudio2;

	public AudioClip idleAudio3;

	public AudioClip dieAudio;
}

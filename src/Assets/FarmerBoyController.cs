/*
 * Makes a character wander on its own, changing direction at random between local x limits.
 * Randomize runs on a repeating timer and sets a direction of -1, 0 or 1. FixedUpdate turns that
 * direction into velocity, the walk animation, walking audio and facing.
 */
using System;
using UnityEngine;

public class FarmerBoyController : MonoBehaviour
{
	private bool inBounds
	{
		get
		{
			// The bounds are read as (min x, max x) in local space; both ends are exclusive.
			return base.transform.localPosition.x > this.bounds.x && base.transform.localPosition.x < this.bounds.y;
		}
	}

	private bool walking
	{
		get
		{
			return this.direction != 0;
		}
	}

	private void Awake()
	{
		this.anim = base.GetComponent<Animator>();
		this.rigidbody2d = base.GetComponent<Rigidbody2D>();
		this.walkingAudio = base.transform.GetChild(0).gameObject;
		// The repeat interval is picked once, between 1.5 and 2 s, and then stays fixed for this
		// object.
		base.InvokeRepeating("Randomize", 0.1f, CRandom.Range(1.5f, 2f));
	}

	private void FixedUpdate()
	{
		this.anim.SetBool("Walking", this.walking);
		this.walkingAudio.SetActiveSafe(this.walking);
		// Horizontal speed is a fixed 4 units per second; vertical velocity is kept so gravity
		// still applies.
		this.rigidbody2d.velocity = new Vector2((float)(4 * this.direction), this.rigidbody2d.velocity.y);
		if ((this.direction > 0 && !this.facingRight) || (this.direction < 0 && this.facingRight))
		{
			this.Flip();
		}
	}

	private void Randomize()
	{
		// A coin flip decides between idling (direction 0) and moving.
		if (CRandom.Bool)
		{
			if (this.inBounds)
			{
				this.direction = CRandom.Direction;
				return;
			}
			// Outside the bounds, the direction is forced back toward the range, so the character
			// drifts back in.
			if (base.transform.localPosition.x < this.bounds.x)
			{
				this.direction = 1;
				return;
			}
			this.direction = -1;
			return;
		}
		else
		{
			this.direction = 0;
		}
	}

	private void Flip()
	{
		this.facingRight = !this.facingRight;
		base.transform.localScale = new Vector3(base.transform.localScale.x * -1f, base.transform.localScale.y, base.transform.localScale.z);
	}

	public bool facingRight;

	public Vector2 bounds;

	private Animator anim;

	private Rigidbody2D rigidbody2d;

	private GameObject walkingAudio;

	private int direction;
}

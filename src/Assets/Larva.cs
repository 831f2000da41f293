/*
 * Gives a larva creature random walk state and direction, re-rolled every 3–5 s after a first
 * delay of 2–6 s. FixedUpdate only mirrors that state into the walk animation and flips the sprite
 * from its velocity. Move, when called, pushes the larva with a random force along the current
 * direction and plays its regular sound.
 */
using System;
using UnityEngine;

public class Larva : Creature
{
	protected override void Awake()
	{
		base.Awake();
		base.Invoke("RandomStuff", CRandom.Range(2f, 6f));
	}

	private void FixedUpdate()
	{
		if (this.allowed && this.health > 0)
		{
			if (this.walk)
			{
				this.SetBoolAnim("Walking", true);
			}
			else
			{
				this.SetBoolAnim("Walking", false);
			}
			// A 0.25 dead zone on velocity stops small drifts from flipping the sprite back and
			// forth.
			if (this.rigidbody2d.velocity.x > 0.25f && !this.facingRight)
			{
				this.Flip();
				return;
			}
			if (this.rigidbody2d.velocity.x < -0.25f && this.facingRight)
			{
				this.Flip();
			}
		}
	}

	public void Move()
	{
		// The force is drawn from moveSpeed, 400 to 600 by default, and multiplied by the
		// direction, so a direction of 0 gives no push.
		this.rigidbody2d.AddForce(new Vector2(CRandom.Range(this.moveSpeed) * (float)this.direction, 0f));
		this.PlayAudio(ClipType.Regular);
	}

	private void RandomStuff()
	{
		this.walk = ExtraFunctions.RandomValue(1, 6);
		this.direction = ExtraFunctions.RandomInt(-1, 1);
		base.Invoke("RandomStuff", CRandom.Range(3f, 5f));
	}

	public Vector2 moveSpeed = new Vector2(400f, 600f);

	private bool walk;

	private int direction;
}

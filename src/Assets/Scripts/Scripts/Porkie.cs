/*
 * Runs a creature that grows out of a spot 0.55 units below the first path point, walks through
 * each point in pathAPoints, turns, walks back in reverse order, then shrinks away and repeats
 * after a random pause. The Move coroutine drives the whole cycle by writing position and
 * localScale through the pos and scale properties. Update flips the sprite to match velocity and
 * sets the animator bools. Damage only lands when the player's facing matches the sign of the x
 * scale. Die stops the cycle and disables colliders, and Respawn restarts both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Porkie : Creature
{
	public List<Vector2> pathAPoints = new List<Vector2>();
	public float walkSpeed = 2.5f;
	/// <summary>
	/// Absolute y scale captured in Awake; the grow loop in Move stops once scale.y comes within
	/// 0.005 of it.
	/// </summary>
	public float origScale;

	/// <summary>
	/// Full starting localScale, including the sign of x. It is the grow target and is snapped back
	/// in after growing, so each cycle starts with the initial facing.
	/// </summary>
	private Vector2 originalScale;

	private Transform trans
	{
		get { return transform; }
	}

	private Vector2 scale
	{
		get { return trans.localScale; }
		// Forces z to 1 so that assigning a 2D scale never leaves a zero z scale.
		set { trans.localScale = new Vector3(value.x, value.y, 1); }
	}

	private Vector2 pos
	{
		get { return trans.position; }
		set { trans.position = value; }
	}

	protected override void Awake()
	{
		base.Awake();

		origScale = Mathf.Abs(transform.localScale.y);
		originalScale = trans.localScale;
	}

	private void OnEnable()
	{
		// Restarts the path whenever the object is re-enabled, but only while alive.
		if(health > 0)
			StartCoroutine(Move());
	}

	protected override void Update()
	{
		base.Update();

		if(allowed)
		{
			// The 0.1 dead zone stops Flip from firing on tiny velocity jitter; a flip happens
			// when the x scale sign matches the movement sign.
			if((primativeVelocity.x < -0.1f && scale.x < 0) || (primativeVelocity.x > 0.1f && scale.x > 0))
			{
				Flip();
			}
		}

		SetBoolAnim("Walking", primativeVelocityAbs.x > 0.01f);
		SetBoolAnim("Dead", health <= 0);
	}

	private IEnumerator Move()
	{
		// Starts hidden: at zero scale, 0.55 below the first point.
		pos = new Vector2(pathAPoints[0].x, pathAPoints[0].y - 0.55f);
		scale = new Vector2(0, 0);

		yield return new WaitForSeconds(CRandom.RangeS(0, 3));

		// Lerp toward the target only approaches it, so the loop exits near origScale and the next
		// step snaps the scale exactly.
		while (scale.y < origScale - 0.005f)
		{
			scale = Vector2.Lerp(scale, originalScale, Time.deltaTime * 9f);
			pos = Vector2.Lerp(pos, pathAPoints[0], Time.deltaTime * 10f);
			yield return null;
		}

		scale = originalScale;

		foreach(Vector2 point in pathAPoints)
		{
			float percent = 0;
			Vector2 sPos = pos;

			while(!CMath.Overlap(pos, point, 0.2f))
			{
				pos = Vector2.Lerp(sPos, point, percent);
				// Progress per frame is walkSpeed / (80 * x distance), scaled to a 60 fps frame.
				// For example, walkSpeed 2.5 over 5 units in x gives 0.00625 per frame, about 160
				// frames. Only x distance counts.
				percent += (walkSpeed / (80 * Mathf.Abs(sPos.x - point.x))) * (Time.deltaTime * 60);

				yield return null;
			}
		}

		yield return new WaitForSeconds(1);

		Flip();

		yield return new WaitForSeconds(2.5f);

		// Return trip visits the points in reverse order, ending back at the first point.
		for (int i = pathAPoints.Count - 1; i >= 0; i--)
		{
			Vector2 point = pathAPoints[i];
			float percent = 0;
			Vector2 sPos = pos;

			while (!CMath.Overlap(pos, point, 0.2f))
			{
				pos = Vector2.Lerp(sPos, point, percent);
				percent += (walkSpeed / (80 * Mathf.Abs(sPos.x - point.x))) * (Time.deltaTime * 60);

				yield return null;
			}
		}

		yield return new WaitForSeconds(0.75f);

		// Sinks by shrinking toward zero and sliding back to the hidden spot below the first
		// point.
		while (scale.y > 0.005f)
		{
			scale = Vector2.Lerp(scale, new Vector2(0, 0), Time.deltaTime * 9f);
			pos = Vector2.Lerp(pos, new Vector2(pathAPoints[0].x, pathAPoints[0].y - 0.55f), Time.deltaTime * 10f);
			yield return null;
		}

		scale = new Vector2(0, 0);

		yield return new WaitForSeconds(CRandom.RangeS(3f, 6f));

		// Launches a fresh Move instead of looping, and this instance then ends.
		StartCoroutine(Move());
	}

	public override void TakeDamage(int amount)
	{
		// Passes damage on only for a negative x scale with the player facing left, or a positive
		// x scale with the player facing right.
		if ((scale.x < 0 && !GameInfo.playerScript.facingRight) || (scale.x > 0 && GameInfo.playerScript.facingRight))
		{
			base.TakeDamage(amount);
		}
	}

	protected override void Die()
	{
		base.Die();

		// Stops Move mid-path, so the body stays where it died.
		StopAllCoroutines();

		foreach (Collider2D c in colliders)
		{
			if (c != null)
				c.enabled = false;
		}
	}

	protected override void OnTriggerEnter2D(Collider2D other)
	{
		if (health > 0 && other.gameObject == GameInfo.player)
		{
			// Contact with the living player deals damage at once and restarts the attack timer.
			attacking = true;
			GiveDamage();
			attackTimer = 0;
		}

		base.OnTriggerEnter2D(other);
	}

	public override void Respawn()
	{
		base.Respawn();

		// Move puts the creature back at the hidden start before walking again.
		StartCoroutine(Move());

		foreach (Collider2D c in colliders)
		{
			if (c != null)
				c.enabled = true;
		}
	}
}

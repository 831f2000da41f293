/*
 * Flies an object between randomly chosen local points. Update interpolates from the leg's start
 * toward the current target. PhysicsCheck, polled every 0.1 s, detects arrival, starts a new leg
 * from the current position and pauses movement for a random wait. Facing follows the per-frame
 * velocity worked out from the change in position.
 */
using System;
using UnityEngine;

public class Fly : MonoBehaviour
{
	private void Start()
	{
		this.startPosition = base.transform.localPosition;
		this.currentPoint = this.points.GetRandomItem<Vector2>();
		base.InvokeRepeating("PhysicsCheck", 0f, 0.1f);
	}

	private void PhysicsCheck()
	{
		// Arrival uses an overlap within size units, 2 by default, so the fly does not need to hit
		// the point exactly.
		this.atPoint = ((Vector2)base.transform.localPosition).Overlap(this.currentPoint, this.size);
		this.direction = ((Vector2)base.transform.localPosition).FindDirectionVector(this.currentPoint);
		if (this.atPoint && this.allowed)
		{
			this.startPosition = base.transform.localPosition;
			this.currentPoint = this.points.GetRandomItem<Vector2>();
			// The wait is drawn between waitTime.x and waitTime.y; allowed stays false until
			// AllowedTrue runs.
			float timer = CRandom.Range(this.waitTime.x, this.waitTime.y);
			base.Invoke("AllowedTrue", timer);
			this.allowed = false;
		}
	}

	private void AllowedTrue()
	{
		this.allowed = true;
	}

	private void Update()
	{
		this.velocity = (base.transform.position - this.lastPos) / Time.deltaTime;
		this.lastPos = base.transform.position;
		if (this.allowed)
		{
			// Adds the frame's elapsed time. With flySpeed 0.14, the interpolation factor reaches
			// 1 after about 7.1 s of flight.
			this.flyTime += 1f / (1f / Time.deltaTime);
			base.transform.localPosition = ExtraFunctions.LerpVector(this.startPosition, this.currentPoint, this.flySpeed * this.flyTime);
			if (this.velocity.x > 0f && !this.facingRight)
			{
				this.Flip();
			}
			if (this.velocity.x < 0f && this.facingRight)
			{
				this.Flip();
				return;
			}
		}
		else
		{
			// Reset during the wait so each new leg starts its interpolation at its own start
			// position.
			this.flyTime = 0f;
		}
	}

	private void Flip()
	{
		this.facingRight = !this.facingRight;
		Vector3 theScale = base.transform.localScale;
		theScale.x *= -1f;
		base.transform.localScale = theScale;
	}

	public bool facingRight;

	public Vector2[] points;

	public float flySpeed = 0.14f;

	public Vector2 waitTime = new Vector2(0.75f, 1.5f);

	public float size = 2f;

	private float flyTime;

	private Vector3 lastPos;

	private Vector2 currentPos;

	private Vector3 velocity;

	private Vector2 startPosition;

	private Vector2 currentPoint;

	private Vector2 direction;

	private bool allowed = true;

	private bool atPoint;
}

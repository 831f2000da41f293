/*
 * Swims a fish horizontally at a random speed toward or away from the centre of its scene object.
 * Touching the scene object, or another fish with some chance, pauses it: it turns after 2 s and
 * picks a new direction after 4 s. It freezes while its parent scene is reported unloaded.
 */
using System;
using UnityEngine;

public class Fish : MonoBehaviour
{
	private void Start()
	{
		this.rigidbody2d = base.GetComponent<Rigidbody2D>();
		this.sceneUnloader = SExtras.GetFirstParentScene(base.gameObject);
		this.NewDirection();
		// The speed is drawn once from randomSwimSpeed, which is 1 to 3 by default.
		this.swimSpeed = CRandom.Range(this.randomSwimSpeed);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Another object counts as a fish when its name contains "Fish".
		if (other.gameObject == this.scene || (other.gameObject.name.Contains("Fish") && CRandom.Boolean(1, 3)))
		{
			this.Stop();
		}
	}

	private void Stop()
	{
		this.direction = 0;
		// Direction is 0 during the pause, so FixedUpdate leaves the facing alone and only these
		// delayed calls turn and restart it.
		base.Invoke("Flip", 2f);
		base.Invoke("NewDirection", 4f);
	}

	private void NewDirection()
	{
		// Heads toward the scene object's x position: right of it goes left, otherwise right.
		if (base.transform.position.x > this.scene.transform.position.x)
		{
			this.direction = -1;
			return;
		}
		this.direction = 1;
	}

	private void FixedUpdate()
	{
		if (!this.sceneUnloader.IsSceneLoaded)
		{
			this.rigidbody2d.velocity = new Vector2(0f, 0f);
			return;
		}
		this.rigidbody2d.velocity = new Vector2(this.swimSpeed * (float)this.direction, 0f);
		if ((this.direction > 0 && !this.facingRight) || (this.direction < 0 && this.facingRight))
		{
			this.Flip();
		}
	}

	public void Flip()
	{
		this.facingRight = !this.facingRight;
		base.transform.localScale = new Vector3(base.transform.localScale.x * -1f, base.transform.localScale.y, base.transform.localScale.z);
	}

	public GameObject scene;

	public Vector2 randomSwimSpeed = new Vector2(1f, 3f);

	public bool facingRight = true;

	private float swimSpeed = 2f;

	private Rigidbody2D rigidbody2d;

	private int direction;

	private UnloadScene sceneUnloader;
}

/*
 * Launches the Rigidbody2D once on Start with a random horizontal speed from -5 to 5 and an upward
 * speed from 2.5 to 4.5.
 */
using UnityEngine;

public class Rockbit : MonoBehaviour
{
	private void Start()
	{
		rigidbody2d = GetComponent<Rigidbody2D>();

		float xVelocity = CRandom.Range(-5f, 5f);
		float yVelocity = CRandom.Range(2.5f, 4.5f);

		rigidbody2d.velocity = new Vector2(xVelocity, yVelocity);
	}


	private Rigidbody2D rigidbody2d;
}

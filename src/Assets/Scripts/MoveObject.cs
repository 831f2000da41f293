/*
 * Resets the Rigidbody2D velocity every physics step to a constant inspector value.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
	private void Start()
	{
		rigidbody2d = GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		rigidbody2d.velocity = velocity;
	}


	private Rigidbody2D rigidbody2d;

	public Vector2 velocity;
}

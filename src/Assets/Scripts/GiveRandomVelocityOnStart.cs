/*
 * Gives the Rigidbody2D a one-time random velocity from the two inspector ranges; with
 * launchTowardsPlayer, the x speed keeps its size but is multiplied by CMath.DirectionX from this
 * object toward the player.
 */
using UnityEngine;

public class GiveRandomVelocityOnStart : MonoBehaviour
{
	private void Start()
	{
		rigidbody2d = GetComponent<Rigidbody2D>();

		Vector2 newVelocity = new Vector2(CRandom.RangeS(randomVelocityX), CRandom.RangeS(randomVelocityY));
		if (launchTowardsPlayer)
			newVelocity.x = Mathf.Abs(newVelocity.x) * CMath.DirectionX(transform.position, GameInfo.playerPos);

		rigidbody2d.velocity = newVelocity;
	}


	public Vector2 randomVelocityX, randomVelocityY;

	public bool launchTowardsPlayer;

	private Rigidbody2D rigidbody2d;
}

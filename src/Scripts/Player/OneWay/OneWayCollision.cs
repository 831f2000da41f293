/*
 * Every frame, enables or disables collision between this object's colliders, including inactive
 * children, and every player collider, based on the player's vertical velocity. Collision is off
 * while the player rises faster than velocitySensitivity, or is jumping and not yet falling faster
 * than it. It is on otherwise, and nothing changes while there is no player.
 */
using UnityEngine;

public class OneWayCollision : MonoBehaviour
{
	[SerializeField] private float velocitySensitivity = 0.1f;

	private Collider2D[] colliders;

	private bool IsActive
	{
		get
		{
			if (Player.instance != null)
			{
				// Example at 0.1: rising at 0.5 turns collision off; a jumping player moving at
				// -0.05 still passes through, while one at -0.2 lands.
				if (Player.instance.velocity.y > velocitySensitivity)
					return false;
				else if (Player.IsJumping && Player.instance.velocity.y > -velocitySensitivity)
					return false;
			}

			return true;
		}
	}

	private void Awake()
	{
		colliders = GetComponentsInChildren<Collider2D>(true);
	}

	private void Update()
	{
		SetCollisionActive(IsActive);
	}

	private void SetCollisionActive(bool value)
	{
		if (Player.instance == null)
			return;

		for (int i = 0; i < colliders.Length; i++)
		{
			for (int j = 0; j < Player.instance.colliders.Count; j++)
			{
				Physics2D.IgnoreCollision(colliders[i], Player.instance.colliders[j], !value);
			}
		}
	}
}

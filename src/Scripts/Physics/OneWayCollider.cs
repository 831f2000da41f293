/*
 * A platform collider that keeps ignoring the player's body collider and lets the player's feet
 * collider drop through for a limited time. When the jump input fires with DropJump set while the
 * player touches the platform, collision with the feet is switched off and turned back on after
 * one second. The platform subscribes to the jump action in Start and unsubscribes on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;
using UnityEngine.InputSystem;

public class OneWayCollider : MonoBehaviour
{
	private Collider2D collider;

	private CoroutineHandle ignoreCollisionWithResetHandle;

	protected bool IsTouchingPlayer
	{
		get
		{
			return PlayerColliders.IsPlayerTouching(collider);
		}
	}

	private void Start()
	{
		collider = GetComponent<Collider2D>();

		// LateStart repeats the body setup and runs one drop-through check 0.05 s after Start.
		Invoke("LateStart", 0.05f);
		InputManager.Player.Actions.Jump.performed += OnJumpInputDown;
	}

	private void LateStart()
	{
		InitializeCollisionState();
		IgnoreCollisionWithReset();
	}

	private void OnEnable()
	{
		// OnEnable runs before Start, while collider is still null, so this first call changes
		// nothing and LateStart covers the setup.
		InitializeCollisionState();
	}

	protected void OnDestroy()
	{
		InputManager.Player.Actions.Jump.performed -= OnJumpInputDown;
	}

	protected void OnJumpInputDown(InputAction.CallbackContext obj)
	{
		if (InputManager.Player.DropJump)
		{
			IgnoreCollisionWithReset();
		}
	}

	private void IgnoreCollisionWithReset(float resetTime = 1.0f)
	{
		ignoreCollisionWithResetHandle = Timing.RunCoroutineSingleton(IgnoreCollisionWithResetWork(resetTime), ignoreCollisionWithResetHandle, SingletonBehavior.Overwrite);
	}

	private IEnumerator<float> IgnoreCollisionWithResetWork(float resetTime)
	{
		// If the player is not touching the platform, the coroutine exits without changing any
		// collision.
		if (!IsTouchingPlayer)
			yield break;

		SetCollisionActive(false);
		yield return Timing.WaitForSeconds(resetTime);

		SetCollisionActive(true);
	}

	private void InitializeCollisionState()
	{
		SetCollisionActive(false, PlayerColliders.Body);
	}

	private void SetCollisionActive(bool value)
	{
		SetCollisionActive(value, PlayerColliders.Feet);
	}

	/// <summary>
	/// Physics2D.IgnoreCollision takes the inverse flag, so a value of true re-enables collision;
	/// it does nothing before collider is assigned.
	/// </summary>
	private void SetCollisionActive(bool value, params Collider2D[] colliders)
	{
		if (collider != null)
		{
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i] != null)
					Physics2D.IgnoreCollision(collider, colliders[i], !value);
			}
		}
	}
}

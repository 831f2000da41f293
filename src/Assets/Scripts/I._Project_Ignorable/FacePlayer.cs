/*
 * Turns this object to face the player horizontally. Before each custom update it compares the
 * player's x with its own and flips when the player is on the side it is not facing. mode chooses
 * whether the flip negates local x scale or toggles SpriteRenderer.flipX. facingRight records the
 * current facing and must match the art's starting direction.
 */
using UnityEngine;
using VelsaVel;

public class FacePlayer : CustomUpdateMonoBehaviour
{
	#region Protected
	protected enum Mode { Scale, SpriteRenderer }

	[Space(10)]
	[SerializeField] protected Mode mode = Mode.Scale;

	[Space(6)]
	[SerializeField] protected bool facingRight = false;

	protected SpriteRenderer spriteRenderer;

	protected Vector2 position { get { return transform.position; } }
	protected Vector2 scale
	{
		get { return transform.localScale;  }
		// Writes z as 1, so any other z scale is replaced on the first flip.
		set { transform.localScale = new Vector3(value.x, value.y, 1); }
	}
	#endregion

	#region MonoBehaviour
	protected override void Awake()
	{
		base.Awake();
		InitializeVariables();
	}
	#endregion

	#region CustomUpdateMonoBehaviour
	protected override void OnPreCustomUpdate()
	{
		FlipCheck();
	}
	#endregion

	#region Private
	private void InitializeVariables()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	private void FlipCheck()
	{
		// Equal x never flips, so the object keeps its facing when directly above or below the
		// player.
		if ((Player.Position.x < position.x && facingRight) || (Player.Position.x > position.x && !facingRight))
		{
			Flip();
		}
	}
	#endregion

	#region Public
	private void Flip()
	{
		facingRight = !facingRight;

		switch (mode)
		{
			case Mode.Scale:
				scale = new Vector2(-scale.x, scale.y);
				break;
			case Mode.SpriteRenderer:
				// Needs a SpriteRenderer on this same GameObject, the only place
				// InitializeVariables looks.
				spriteRenderer.flipX = !spriteRenderer.flipX;
				break;
		}
	}
	#endregion
}

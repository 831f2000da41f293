/*
 * Copies the target renderer's sprite into the sprite mask when enabled, skipping missing
 * references or identical sprites.
 */
using UnityEngine;

public class UpdateSpriteMaskValue : MonoBehaviour
{
	[SerializeField]
	protected SpriteMask spriteMask;

	[SerializeField]
	protected SpriteRenderer targetRenderer;

	protected void OnEnable()
	{
		UpdateValue();
	}

	protected void UpdateValue()
	{
		if (spriteMask != null && targetRenderer != null && spriteMask.sprite != targetRenderer.sprite)
		{
			spriteMask.sprite = targetRenderer.sprite;
		}
	}
}

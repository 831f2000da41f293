/*
 * After invokeTime, swaps the SpriteRenderer's sprite for a random entry of varients, repeating
 * every invokeTime when invokeLoop is set; a draw that matches no index keeps the current sprite.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
	private void Start()
	{
		sprite = GetComponent<SpriteRenderer>();
		Invoke("ChangeSprite", invokeTime);
	}

	private void ChangeSprite()
	{
		int random = CRandom.Range(0, varients.Length + 1);

		for (int i = 0; i < varients.Length; ++i)
		{
			if (i == random)
			{
				sprite.sprite = varients[i];
			}
		}

		if (invokeLoop == true)
			Invoke("ChangeSprite", invokeTime);
	}


	private SpriteRenderer sprite;

	public bool invokeLoop;
	public float invokeTime;
	public Sprite[] varients;
}

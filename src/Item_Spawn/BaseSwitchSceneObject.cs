/*
 * When any entry of validObjects enters this trigger, each non-null entry of moveObjects is placed
 * at newPosition; null entries in either array are skipped.
 */
using System;
using UnityEngine;

public class BaseSwitchSceneObject : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		GameObject[] array = this.validObjects;
		foreach (GameObject gameObject in array)
		{
			if (gameObject != null && other.gameObject.Equals(gameObject))
			{
				foreach (GameObject gameObject2 in this.moveObjects)
				{
					if (gameObject2 != null)
					{
						// The Vector2 converts to a Vector3 with z = 0.
						gameObject2.transform.position = this.newPosition;
					}
				}
			}
		}
	}

	public GameObject[] validObjects;

	public GameObject[] moveObjects;

	public Vector2 newPosition;
}

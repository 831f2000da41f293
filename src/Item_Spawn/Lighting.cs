/*
 * Turns AmbLight off while the object tagged Player is inside this trigger and back on when it
 * leaves.
 */
using UnityEngine;

public class Lighting : MonoBehaviour
{
	private void Awake()
	{
		// Looked up once; a Player-tagged object created later is never matched.
		this.Player = GameObject.FindGameObjectWithTag("Player");
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			this.AmbLight.SetActive(false);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			this.AmbLight.SetActive(true);
		}
	}

	public GameObject AmbLight;

	private GameObject Player;
}

/*
 * Keeps CaveLights hidden except while the Player-tagged object is inside this trigger.
 */
using UnityEngine;

public class Lighting3 : MonoBehaviour
{
	private void Awake()
	{
		// Hidden before play begins so the lights start off even if enabled in the scene.
		this.CaveLights.SetActive(false);
		this.Player = GameObject.FindGameObjectWithTag("Player");
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			this.CaveLights.SetActive(true);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			this.CaveLights.SetActive(false);
		}
	}

	private GameObject Player;

	public GameObject CaveLights;
}

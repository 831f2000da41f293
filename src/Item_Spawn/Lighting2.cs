/*
 * While the Player-tagged object is inside this trigger, LanternLight is on and FixedUpdate tints
 * the player's sprite a flat grey chosen by LampOn.
 */
using UnityEngine;

public class Lighting2 : MonoBehaviour
{
	private void Awake()
	{
		this.Player = GameObject.FindGameObjectWithTag("Player");
		// Requires an object tagged Player with a SpriteRenderer when Awake runs.
		this.PlayerMaterial = this.Player.GetComponent<SpriteRenderer>();
	}

	private void FixedUpdate()
	{
		if (this.InLampZone && this.LampOn)
		{
			// Reading .material gives the renderer its own material instance, so only the player
			// is tinted; this Color constructor sets alpha to 1.
			this.PlayerMaterial.material.color = new Color(this.PlayerColorInZoneLightOn, this.PlayerColorInZoneLightOn, this.PlayerColorInZoneLightOn);
			return;
		}
		if (!this.LampOn && this.InLampZone)
		{
			this.PlayerMaterial.material.color = new Color(this.PlayerColorInZoneLightOff, this.PlayerColorInZoneLightOff, this.PlayerColorInZoneLightOff);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			this.LanternLight.SetActive(true);
			this.InLampZone = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			this.LanternLight.SetActive(false);
			// The tint is not reset, so the player keeps the last grey after leaving.
			this.InLampZone = false;
		}
	}

	public float PlayerColorInZoneLightOn = 0.01961f;

	public float PlayerColorInZoneLightOff = 0.027451f;

	public GameObject LanternLight;

	private GameObject Player;

	private SpriteRenderer PlayerMaterial;

	private bool InLampZone;

	public bool LampOn;
}

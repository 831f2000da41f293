/*
 * When the player's own collider enters this trigger, it hands two values to the Lighting2 on the
 * "LampLight" object, puts EnterMaterial on the player and five equipment sprites, tints that
 * material and turns SceneLighting on. Leaving does the same with ExitMaterial and turns
 * SceneLighting off, but leaves the Lighting2 values as set. Every object is looked up by tag once
 * in Awake, and SceneLighting starts inactive.
 */
using UnityEngine;

public class EnableLightingWhenInTrigger : MonoBehaviour
{
	Lighting2 lighting;
	GameObject LampLight;
	/// <summary>
	/// Written to Lighting2 on enter only; nothing here restores earlier values on exit.
	/// </summary>
	public float LanternOnMaterial = 0.01961f;
	public float LanternOffMaterial = 0.027451f;
	public GameObject SceneLighting;
	public Material EnterMaterial;
	public Material ExitMaterial;

	GameObject Player;
	GameObject Lantern;
	GameObject Tophat;
	GameObject Axe;
	GameObject ShortSword;
	GameObject Sweatband;

	/// <summary>
	/// Grey level used for all three colour channels; 0.032 gives colour (0.032, 0.032, 0.032, 1),
	/// a near-black tint. Both defaults are the same.
	/// </summary>
	public float PlayerBrightnessEnterScene = 0.032f;
	public float PlayerBrightnessLeaveScene = 0.032f;

	SpriteRenderer PlayerMaterial;
	SpriteRenderer TophatMaterial;
	SpriteRenderer HatchetMaterial;
	SpriteRenderer LanternMaterial;
	SpriteRenderer ShortSwordMaterial;
	SpriteRenderer SweatbandMaterial;


	void Awake()
	{
		// Each of these tags needs a matching active object when Awake runs, since GetComponent is
		// called on the result straight away.
		LampLight = GameObject.FindGameObjectWithTag("LampLight");
		lighting = LampLight.GetComponent<Lighting2>();
		// Starts off so this lighting only shows while the player is inside the trigger.
		SceneLighting.SetActive(false);
		Player = GameObject.FindGameObjectWithTag("Player");
		Lantern = GameObject.FindGameObjectWithTag("Lantern");
		Axe = GameObject.FindGameObjectWithTag("Axe");
		Tophat = GameObject.FindGameObjectWithTag("Tophat");
		PlayerMaterial = Player.GetComponent<SpriteRenderer>();
		TophatMaterial = Tophat.GetComponent<SpriteRenderer>();
		HatchetMaterial = Axe.GetComponent<SpriteRenderer>();
		LanternMaterial = Lantern.GetComponent<SpriteRenderer>();

		ShortSword = GameObject.FindGameObjectWithTag("ShortSword");
		ShortSwordMaterial = ShortSword.GetComponent<SpriteRenderer>();
		Sweatband = GameObject.FindGameObjectWithTag("Sweatband");
		SweatbandMaterial = Sweatband.GetComponent<SpriteRenderer>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Compared with the object found in Awake, so only a collider on that exact object counts,
		// not one on a child.
		if (other.gameObject == Player)
		{
			lighting.PlayerColorInZoneLightOff = LanternOffMaterial;
			lighting.PlayerColorInZoneLightOn = LanternOnMaterial;
			PlayerMaterial.sharedMaterial = EnterMaterial;
			TophatMaterial.sharedMaterial = EnterMaterial;
			HatchetMaterial.sharedMaterial = EnterMaterial;
			LanternMaterial.sharedMaterial = EnterMaterial;

			ShortSwordMaterial.sharedMaterial = EnterMaterial;
			SweatbandMaterial.sharedMaterial = EnterMaterial;

			// Setting sharedMaterial.color changes the material asset itself, so every renderer
			// using EnterMaterial, here all six, shows the same colour; the six writes set one
			// value.
			PlayerMaterial.sharedMaterial.color = new Color(PlayerBrightnessEnterScene,
				PlayerBrightnessEnterScene, PlayerBrightnessEnterScene);
			TophatMaterial.sharedMaterial.color = new Color(PlayerBrightnessEnterScene,
				PlayerBrightnessEnterScene, PlayerBrightnessEnterScene);
			HatchetMaterial.sharedMaterial.color = new Color(PlayerBrightnessEnterScene,
				PlayerBrightnessEnterScene, PlayerBrightnessEnterScene);
			LanternMaterial.sharedMaterial.color = new Color(PlayerBrightnessEnterScene,
				PlayerBrightnessEnterScene, PlayerBrightnessEnterScene);

			ShortSwordMaterial.sharedMaterial.color = new Color(PlayerBrightnessEnterScene,
				PlayerBrightnessEnterScene, PlayerBrightnessEnterScene);
			SweatbandMaterial.sharedMaterial.color = new Color(PlayerBrightnessEnterScene,
				PlayerBrightnessEnterScene, PlayerBrightnessEnterScene);

			SceneLighting.SetActive(true);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == Player)
		{
			PlayerMaterial.sharedMaterial = ExitMaterial;
			TophatMaterial.sharedMaterial = ExitMaterial;
			HatchetMaterial.sharedMaterial = ExitMaterial;
			LanternMaterial.sharedMaterial = ExitMaterial;

			ShortSwordMaterial.sharedMaterial = ExitMaterial;
			SweatbandMaterial.sharedMaterial = ExitMaterial;

			PlayerMaterial.sharedMaterial.color = new Color(PlayerBrightnessLeaveScene,
				PlayerBrightnessLeaveScene, PlayerBrightnessLeaveScene);
			TophatMaterial.sharedMaterial.color = new Color(PlayerBrightnessLeaveScene,
				PlayerBrightnessLeaveScene, PlayerBrightnessLeaveScene);
			HatchetMaterial.sharedMaterial.color = new Color(PlayerBrightnessLeaveScene,
				PlayerBrightnessLeaveScene, PlayerBrightnessLeaveScene);
			LanternMaterial.sharedMaterial.color = new Color(PlayerBrightnessLeaveScene,
				PlayerBrightnessLeaveScene, PlayerBrightnessLeaveScene);

			ShortSwordMaterial.sharedMaterial.color = new Color(PlayerBrightnessLeaveScene,
				PlayerBrightnessLeaveScene, PlayerBrightnessLeaveScene);
			SweatbandMaterial.sharedMaterial.color = new Color(PlayerBrightnessLeaveScene,
				PlayerBrightnessLeaveScene, PlayerBrightnessLeaveScene);

			SceneLighting.SetActive(false);
		}
	}
}

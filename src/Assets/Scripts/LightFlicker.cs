/*
 * Makes lights flicker by easing each Light's intensity toward a target that NewFlicker switches
 * back and forth at random intervals. Four targets are drawn once in Start: a night pair, used at
 * night or when the sun is inactive, and a day pair, used otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
	private void Start()
	{
		// Adds this object's own Light components to any already listed in the inspector.
		if (thisLight == true)
			GetComponents(lights);

		night1 = CRandom.Range(lightIntensityA);
		night2 = CRandom.Range(lightIntensityB);
		day1 = CRandom.Range(lightIntensityC);
		day2 = CRandom.Range(lightIntensityD);

		Invoke("NewFlicker", CRandom.Range(flickerTime));
	}

	private void Update()
	{
		foreach (Light l in lights)
		{
			if (l != null && l.intensity != flickerIntensity)
			{
				// Each frame this closes a fraction flickerSpeed * deltaTime of the gap, e.g. 10 *
				// 0.016 = 0.16, so the light eases toward the target.
				l.intensity = Mathf.Lerp(l.intensity, flickerIntensity, flickerSpeed * Time.deltaTime);
			}
		}
	}

	private void NewFlicker()
	{
		if (gameObject.activeInHierarchy)
		{
			// Targets change only while ExtraFunctions.Overlap holds for the player with 70f, or
			// when there is no player; the call is rescheduled either way.
			if ((GameInfo.player != null && ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, 70f)) || GameInfo.player == null)
			{
				current = !current;

				if (current)
				{
					if (Sun.IsNightTime == true || Sun.IsActive == false)
						flickerIntensity = night1;
					else
						flickerIntensity = day1;
				}
				else
				{
					if (Sun.IsNightTime == true || Sun.IsActive == false)
						flickerIntensity = night2;
					else
						flickerIntensity = day2;
				}
			}

			Invoke("NewFlicker", CRandom.Range(flickerTime));
		}
		else
		{
			Invoke("NewFlicker", 0.5f);
		}
	}


	public Vector2 lightIntensityA = new Vector2(2, 4);
	public Vector2 lightIntensityB = new Vector2(4, 6);
	public Vector2 lightIntensityC = new Vector2(1, 2);
	public Vector2 lightIntensityD = new Vector2(2, 3);

	public Vector2 flickerTime = new Vector2(0.1f, 0.2f);

	public float flickerSpeed = 10;

	public bool thisLight = true;
	public List<Light> lights = new List<Light>();

	private float night1, night2, day1, day2, flickerIntensity;

	private bool current;
}

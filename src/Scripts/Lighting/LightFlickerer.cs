/*
 * Keeps easing the intensity of one or more Light components toward random targets. Each
 * FlickerUpdate cycle picks a duration from flickerFrequency. It takes the current intensities as
 * the start and the stored defaults, scaled by a random multiplier, as the end, then smooth-steps
 * between them frame by frame before starting the next cycle. The multiplier is reduced during the
 * day and can also be scaled by LightManager. The coroutine runs while the component is enabled
 * and is killed on disable or destroy.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;
using VelsaVel.Utilities;

public class LightFlickerer : MonoBehaviour 
{
	[SerializeField] protected Vector2 intensityMultiplierRange = new Vector2(0.8f, 1.2f);

	[Space(6)]
	[SerializeField] protected Vector2 flickerFrequency = new Vector2(0.1f, 0.2f);

	[Space(6)]
	[SerializeField] protected bool affectedByLightManager = true;
	[Tooltip("The modifier that will be applied to this light during the daytime outside.")]
	[SerializeField] protected float dayModifier = 0.4f;
	[Space(6)]
	[SerializeField] protected bool defineCustomLights = false;
	[SerializeField] protected Light[] lights = new Light[0];
	protected float[] defaultIntensities;
	protected CoroutineHandle flickerHandle;

	/// <summary>
	/// Falls back to the Light components on this GameObject only when custom lights are off and
	/// the array is empty.
	/// </summary>
	protected Light[] SafeLights
	{
		get
		{
			if (!defineCustomLights && lights.IsNullOrEmpty())
				lights = GetComponents<Light>();

			return lights;
		}
	}

	/// <summary>
	/// The first read stores the lights' intensities at that moment as the defaults; every read
	/// returns a copy, so FlickerUpdate can scale it without changing the stored values.
	/// </summary>
	protected float[] SafeDefaultIntensities
	{
		get
		{
			if (defaultIntensities.IsNullOrEmpty())
				defaultIntensities = CurrentLightIntensities;

			float[] safeDefaultIntensities = new float[defaultIntensities.Length];
			for (int i = 0; i < defaultIntensities.Length; i++)
			{
				safeDefaultIntensities[i] = defaultIntensities[i];
			}

			return safeDefaultIntensities;
		}
	}
	protected float[] CurrentLightIntensities
	{
		get
		{
			float[] intensities = new float[SafeLights.Length];
			for (int i = 0; i < SafeLights.Length; i++)
			{
				intensities[i] = SafeLights[i].intensity;
			}
			return intensities;
		}
	}

	protected void OnEnable()
	{
		StartFlicker();
	}

	protected void OnDisable()
	{
		StopFlicker();
	}

	protected void OnDestroy()
	{
		StopFlicker();
	}

	protected void StartFlicker()
	{
		flickerHandle = Timing.RunCoroutineSingleton(FlickerUpdate(), flickerHandle, SingletonBehavior.Overwrite);
	}

	protected void StopFlicker()
	{
		Timing.KillCoroutines(flickerHandle);
	}

	protected IEnumerator<float> FlickerUpdate()
	{
		float time = CRandom.Range(flickerFrequency);
		float timer = 0;
		float[] start = CurrentLightIntensities;
		// Example: a multiplier of 1.1 in daytime, with dayModifier 0.4 and a LightManager
		// modifier of 1, gives targets of 0.44 times the defaults.
		float rangeModifier = GetRandomIntensity() * (affectedByLightManager ? LightManager.RangeModifier : 1f);
		float[] end = SafeDefaultIntensities;
		for (int i = 0; i < end.Length; i++)
		{
			end[i] *= rangeModifier;
		}
		// If the picked duration is zero or negative, the loop is skipped and the next cycle
		// starts at once.
		while (timer < time)
		{
			float t = uMath.SmoothStep(timer / time);
			for (int i = 0; i < SafeLights.Length; i++)
			{
				if (SafeLights[i] != null)
					SafeLights[i].intensity = Mathf.Lerp(start[i], end[i], t);
			}
			timer += Time.deltaTime;
			yield return Timing.WaitForOneFrame;
		}
		// Chains the next cycle through the same singleton handle instead of looping inside this
		// coroutine.
		StartFlicker();
	}

	protected float GetRandomIntensity()
	{
		// Uses the full multiplier at night or when the sun is inactive, and scales it by
		// dayModifier otherwise.
		return CRandom.Range(intensityMultiplierRange) * (Sun.IsNightTime || !Sun.IsActive ? 1f : dayModifier);
	}
}

/*
 * Registers the attached Light with Sun while this component is enabled and deregisters it on
 * disable; RequireComponent makes sure the Light exists.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class SunLight : MonoBehaviour 
{
	protected Light light;

	protected Light SafeLight
	{
		get
		{
			if (light == null)
				light = GetComponent<Light>();

			return light;
		}
	}

	protected void OnEnable()
	{
		Sun.RegisterSunLight(SafeLight);
	}

	protected void OnDisable()
	{
		Sun.DeregisterSunLight(SafeLight);
	}
}

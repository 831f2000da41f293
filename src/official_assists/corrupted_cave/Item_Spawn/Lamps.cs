/*
 * Every 0.1 s, eases the attached Light's intensity 15% of the way toward the night value (at
 * night, or when Sun is inactive and useNightIfInCave is set) or else the day value. Example: from
 * 0.1 toward 1, one step gives 0.1 + 0.9 × 0.15 = 0.235.
 */
using UnityEngine;

public class Lamps : MonoBehaviour
{
	private void Start()
	{
		this.light = base.GetComponent<Light>();
		base.InvokeRepeating("Sync", 0f, 0.1f);
		this.Sync();
	}

	private void Sync()
	{
		this.Intensity = Mathf.Lerp(this.Intensity, this.TargetIntensity, 0.15f);
	}

	private float Intensity
	{
		get
		{
			// Without a Light, reads return 1 and writes are ignored.
			if (!(this.light != null))
			{
				return 1f;
			}
			return this.light.intensity;
		}
		set
		{
			if (this.light != null && this.light.intensity != value)
			{
				this.light.intensity = value;
			}
		}
	}

	private float TargetIntensity
	{
		get
		{
			if (Sun.IsNightTime || (!Sun.IsActive && this.useNightIfInCave))
			{
				return this.night;
			}
			if (!Sun.IsNightTime)
			{
				return this.day;
			}
			return this.light.intensity;
		}
	}

	public float day = 0.1f;

	public float night = 1f;

	public bool useNightIfInCave;

	private Light light;
}

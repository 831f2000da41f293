/*
 * Each frame, copies the live particles into a fixed buffer, sets their z to 0 when lockZ is on,
 * and writes them back.
 */
using UnityEngine;

public class LockParticalSytem : MonoBehaviour
{
	private void Awake()
	{
		system = GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		Lock();
	}

	public void Lock()
	{
		if (gameObject != null)
		{
			if (system == null && GetComponent<ParticleSystem>() != null)
				system = GetComponent<ParticleSystem>();

			int liveParticles = system.GetParticles(particals);

			for (int i = 0; i < liveParticles; i++)
			{
				if (lockZ)
				{
					particals[i].position = new Vector3(particals[i].position.x, particals[i].position.y, 0);
				}
			}

			system.SetParticles(particals, liveParticles);
		}
	}

	/// <summary>
	/// The buffer holds 30 entries, so GetParticles reads at most 30 live particles per frame.
	/// </summary>
	private ParticleSystem.Particle[] particals = new ParticleSystem.Particle[30];

	public bool workInEditor = true;
	public bool lockZ;

	private ParticleSystem system;
}

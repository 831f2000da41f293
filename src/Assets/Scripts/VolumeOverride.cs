using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000224 RID: 548
[RequireComponent(typeof(AudioSource))]
public class VolumeOverride : MonoBehaviour
{
	// Token: 0x06000DBD RID: 3517 RVA: 0x00064EF4 File Offset: 0x000630F4
	public void ChangeVolume(float volume)
	{
		// This changes only the base volume of the first source.
		this.originalVolumes[0] = volume;
	}

	// Token: 0x06000DBE RID: 3518 RVA: 0x00064F00 File Offset: 0x00063100
	private void Awake()
	{
		if (base.GetComponent<AudioSource>() != null)
		{
			this.audioSources = base.GetComponents<AudioSource>();
			foreach (AudioSource audioSource in this.audioSources)
			{
				if (audioSource != null)
				{
					// Base volumes are stored in the same order as audioSources, so index i of one
					// matches index i of the other.
					this.originalVolumes.Add(audioSource.volume);
				}
			}
			return;
		}
		// The component disables itself so that Update never runs without sources.
		Debug.LogError(("There are no " + "'AudioSources'".BC(CColor.lowestPriorityTrello) + " on this GameObject!").BC(CColor.orange), base.gameObject);
		base.enabled = false;
	}

	// Token: 0x06000DBF RID: 3519 RVA: 0x00064FB0 File Offset: 0x000631B0
	private void Update()
	{
		// Types without a case leave the volumes untouched.
		switch (this.audioType)
		{
		case AudioInformation.AudioType.Music:
			this.UpdateVolume(Settings.musicVolume);
			break;
		case AudioInformation.AudioType.Ambient:
			this.UpdateVolume(Settings.ambientVolume);
			break;
		case AudioInformation.AudioType.Mob:
			this.UpdateVolume(Settings.creatureVolume);
			break;
		case AudioInformation.AudioType.GUI:
			this.UpdateVolume(Settings.interfaceVolume);
			break;
		case AudioInformation.AudioType.Other:
			this.UpdateVolume(Settings.otherVolume);
			break;
		case AudioInformation.AudioType.Movie:
			this.UpdateVolume(Settings.cinematicVolume);
			break;
		}
		if (this.effectedByTimeScale)
		{
			foreach (AudioSource audioSource in this.audioSources)
			{
				if (audioSource != null)
				{
					// Pitch follows timeScale. For example, at 0.5 the audio plays at half pitch.
					audioSource.pitch = Time.timeScale;
				}
			}
		}
	}

	// Token: 0x06000DC0 RID: 3520 RVA: 0x00065078 File Offset: 0x00063278
	private void UpdateVolume(float multiplier)
	{
		for (int i = 0; i < this.audioSources.Length; i++)
		{
			if (this.audioSources[i] != null)
			{
				// The stored base volume is scaled, not the current one, so repeated frames never
				// compound. For example, 0.6 × 0.5 = 0.3 every frame.
				this.audioSources[i].volume = this.originalVolumes[i] * multiplier;
			}
		}
	}

	// Token: 0x040011AD RID: 4525
	private List<float> originalVolumes = new List<float>();

	// Token: 0x040011AE RID: 4526
	public AudioInformation.AudioType audioType;

	// Token: 0x040011AF RID: 4527
	public bool effectedByTimeScale;

	// Token: 0x040011B0 RID: 4528
	private AudioSource[] audioSources;
}

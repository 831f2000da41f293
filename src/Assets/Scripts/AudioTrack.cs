using System;
using UnityEngine;

// Token: 0x02000210 RID: 528
[Serializable]
public class AudioTrack
{
	// Token: 0x06000D71 RID: 3441 RVA: 0x0006412E File Offset: 0x0006232E
	public AudioTrack(AudioClip clip, float volume)
	{
		// This pairs a clip with its base volume. VolumeController finds a track by comparing this
		// clip with the clip that is playing.
		this.clip = clip;
		this.volume = volume;
	}

	// Token: 0x0400114C RID: 4428
	public AudioClip clip;

	// Token: 0x0400114D RID: 4429
	public float volume;
}

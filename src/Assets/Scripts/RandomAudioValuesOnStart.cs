using System;
using UnityEngine;

// Token: 0x0200021D RID: 541
[RequireComponent(typeof(AudioSource))]
public class RandomAudioValuesOnStart : MonoBehaviour
{
	// Token: 0x06000D9E RID: 3486 RVA: 0x000649D0 File Offset: 0x00062BD0
	private void Awake()
	{
		this.audioSource = base.GetComponent<AudioSource>();
		// A range of (0,0) means keep the inspector value. Any other pair is handed to
		// CRandom.Range.
		if (this.randomVolume != new Vector2(0f, 0f))
		{
			this.audioSource.volume = CRandom.Range(this.randomVolume);
		}
		if (this.randomSpread != new Vector2(0f, 0f))
		{
			this.audioSource.spread = CRandom.Range(this.randomSpread);
		}
		if (this.randomPitch != new Vector2(0f, 0f))
		{
			this.audioSource.pitch = CRandom.Range(this.randomPitch);
		}
		if (this.randomDistance != new Vector2(0f, 0f))
		{
			this.audioSource.maxDistance = CRandom.Range(this.randomDistance);
		}
		if (this.randomTime != new Vector2(0f, 0f))
		{
			this.audioSource.time = CRandom.Range(this.randomTime);
		}
		// A null or empty array keeps the clip already on the source.
		if (this.clips != null && this.clips.Length != 0)
		{
			this.audioSource.clip = this.clips.RandomItem<AudioClip>();
		}
		// This runs in Awake, so the delayed play starts before Start.
		if (this.playOnStart)
		{
			this.audioSource.PlayDelayed(this.playDelay);
		}
	}

	// Token: 0x04001182 RID: 4482
	private AudioSource audioSource;

	// Token: 0x04001183 RID: 4483
	public Vector2 randomVolume;

	// Token: 0x04001184 RID: 4484
	public Vector2 randomSpread;

	// Token: 0x04001185 RID: 4485
	public Vector2 randomPitch;

	// Token: 0x04001186 RID: 4486
	public Vector2 randomDistance;

	// Token: 0x04001187 RID: 4487
	public Vector2 randomTime;

	// Token: 0x04001188 RID: 4488
	public float playDelay;

	// Token: 0x04001189 RID: 4489
	public bool playOnStart = true;

	// Token: 0x0400118A RID: 4490
	[Space(10f)]
	public AudioClip[] clips;
}

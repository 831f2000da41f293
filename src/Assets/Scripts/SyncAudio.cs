using UnityEngine;

// Token: 0x02000220 RID: 544
[RequireComponent(typeof(AudioSource))]
public class SyncAudio : MonoBehaviour
{
	// Token: 0x17000090 RID: 144
	// (get) Token: 0x06000DA5 RID: 3493 RVA: 0x00064C15 File Offset: 0x00062E15
	public bool refEnabled
	{
		get
		{
			return this.referenceAudioSource.enabled;
		}
	}

	// Token: 0x17000091 RID: 145
	// (get) Token: 0x06000DA6 RID: 3494 RVA: 0x00064C22 File Offset: 0x00062E22
	public int refTime
	{
		get
		{
			return this.referenceAudioSource.timeSamples;
		}
	}

	// Token: 0x17000092 RID: 146
	// (get) Token: 0x06000DA7 RID: 3495 RVA: 0x00064C2F File Offset: 0x00062E2F
	public float refVolume
	{
		get
		{
			return this.referenceAudioSource.volume;
		}
	}

	// Token: 0x17000093 RID: 147
	// (get) Token: 0x06000DA8 RID: 3496 RVA: 0x00064C3C File Offset: 0x00062E3C
	public float refPitch
	{
		get
		{
			return this.referenceAudioSource.pitch;
		}
	}

	// Token: 0x06000DA9 RID: 3497 RVA: 0x00064C49 File Offset: 0x00062E49
	private void Awake()
	{
		// This takes every AudioSource on this object, including the reference if it lives here.
		// Syncing the reference with itself changes nothing.
		this.audioSources = base.GetComponents<AudioSource>();
		// The repeat rate uses customTime as it is at Awake; later edits do not change it. The
		// call always repeats, and the custom flag only decides whether it syncs.
		base.InvokeRepeating("CustomUpdate", 0.5f, this.customTime);
	}

	// Token: 0x06000DAA RID: 3498 RVA: 0x00064C6D File Offset: 0x00062E6D
	private void CustomUpdate()
	{
		if (this.custom)
		{
			this.SyncWork();
		}
	}

	// Token: 0x06000DAB RID: 3499 RVA: 0x00064C7D File Offset: 0x00062E7D
	private void Update()
	{
		// update, fixedUpdate and custom are independent. With several of them on, syncing runs in
		// each.
		if (this.update)
		{
			this.SyncWork();
		}
	}

	// Token: 0x06000DAC RID: 3500 RVA: 0x00064C8D File Offset: 0x00062E8D
	private void FixedUpdate()
	{
		if (this.fixedUpdate)
		{
			this.SyncWork();
		}
	}

	// Token: 0x06000DAD RID: 3501 RVA: 0x00064C9D File Offset: 0x00062E9D
	private void SyncWork()
	{
		// With no reference source, nothing is synced.
		if (this.referenceAudioSource == null)
		{
			return;
		}
		foreach (AudioSource audioSource in this.audioSources)
		{
			if (audioSource != null)
			{
				if (this.syncEnabled && audioSource.enabled != this.refEnabled)
				{
					audioSource.enabled = this.refEnabled;
				}
				// The position is copied only when it lies inside this source's own clip, so a
				// shorter clip never receives an out-of-range sample.
				if (this.syncTime && audioSource.timeSamples != this.refTime && this.refTime < audioSource.clip.samples)
				{
					audioSource.timeSamples = this.refTime;
				}
				if (this.syncVolume && audioSource.volume != this.refVolume)
				{
					audioSource.volume = this.refVolume;
				}
				if (this.syncPitch && audioSource.pitch != this.refPitch)
				{
					audioSource.pitch = this.refPitch;
				}
			}
		}
	}

	// Token: 0x04001191 RID: 4497
	public AudioSource referenceAudioSource;

	// Token: 0x04001192 RID: 4498
	public bool syncEnabled = true;

	// Token: 0x04001193 RID: 4499
	public bool syncTime = true;

	// Token: 0x04001194 RID: 4500
	public bool syncVolume = true;

	// Token: 0x04001195 RID: 4501
	public bool syncPitch = true;

	// Token: 0x04001196 RID: 4502
	[Header("Sync In")]
	[Space(20f)]
	public bool update = true;

	// Token: 0x04001197 RID: 4503
	public bool fixedUpdate;

	// Token: 0x04001198 RID: 4504
	public bool custom;

	// Token: 0x04001199 RID: 4505
	public float customTime = 1f;

	// Token: 0x0400119A RID: 4506
	private AudioSource[] audioSources;
}

using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000222 RID: 546
public class VolumeController : MonoBehaviour
{
	// Token: 0x06000DB5 RID: 3509 RVA: 0x00064DBC File Offset: 0x00062FBC
	protected void Awake()
	{
		this.audioSource = base.GetComponent<AudioSource>();
		this.VolumeCheck();
	}

	// Token: 0x06000DB6 RID: 3510 RVA: 0x00064DD0 File Offset: 0x00062FD0
	protected void Update()
	{
		if (!this.on)
		{
			// Unscaled time keeps the fade running while timeScale is 0. At fadeOutSpeed 1.5 and
			// 60 fps, each frame moves 2.5% of the way toward silence.
			this.audioSource.volume = Mathf.Lerp(this.audioSource.volume, 0f, Time.unscaledDeltaTime * this.fadeOutSpeed);
		}
		this.MultiplierCheck();
		// VolumeCheck returns at once while off is in effect, so it never undoes the fade.
		this.VolumeCheck();
	}

	// Token: 0x06000DB7 RID: 3511 RVA: 0x00064E25 File Offset: 0x00063025
	protected void MultiplierCheck()
	{
		// For other track types, volumeMultiplier keeps its current value.
		if (this.trackType == AudioInformation.AudioType.Music)
		{
			this.volumeMultiplier = Settings.musicVolume;
			return;
		}
		if (this.trackType == AudioInformation.AudioType.Ambient)
		{
			this.volumeMultiplier = Settings.ambientVolume;
		}
	}

	// Token: 0x06000DB8 RID: 3512 RVA: 0x00064E50 File Offset: 0x00063050
	public void VolumeCheck()
	{
		if (this.on && this.audioSource != null)
		{
			bool flag = false;
			if (!this.tracks.NullOrEmpty<AudioTrack>())
			{
				foreach (AudioTrack audioTrack in this.tracks)
				{
					// Volume comes from the first track whose clip is playing. For example, 0.8 ×
					// 0.5 × 1 = 0.4.
					if (audioTrack != null && audioTrack.clip != null && audioTrack.clip.Equals(this.audioSource.clip))
					{
						this.audioSource.volume = audioTrack.volume * this.volumeMultiplier * this.fader;
						flag = true;
						break;
					}
				}
			}
			if (!flag)
			{
				// A clip missing from tracks, or a null or empty list, plays silent.
				this.audioSource.volume = 0f;
			}
		}
	}

	// Token: 0x040011A5 RID: 4517
	public bool on = true;

	// Token: 0x040011A6 RID: 4518
	public float fadeOutSpeed = 1.5f;

	// Token: 0x040011A7 RID: 4519
	public List<AudioTrack> tracks = new List<AudioTrack>();

	// Token: 0x040011A8 RID: 4520
	public float volumeMultiplier = 1f;

	// Token: 0x040011A9 RID: 4521
	public float fader = 1f;

	// Token: 0x040011AA RID: 4522
	public AudioSource audioSource;

	// Token: 0x040011AB RID: 4523
	public AudioInformation.AudioType trackType;
}

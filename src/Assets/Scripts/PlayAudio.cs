using UnityEngine;

// Token: 0x0200021A RID: 538
public class PlayAudio : MonoBehaviour
{
	// Token: 0x06000D98 RID: 3480 RVA: 0x00064918 File Offset: 0x00062B18
	private void Start()
	{
		// Without an AudioSource, playAudio stays false and AudioPlay never plays anything.
		if (base.GetComponent<AudioSource>() != null)
		{
			this.audioSource = base.GetComponent<AudioSource>();
			this.playAudio = true;
			return;
		}
		Debug.LogWarning("There is not AudioSource attached to this object!");
		this.playAudio = false;
	}

	// Token: 0x06000D99 RID: 3481 RVA: 0x0006494B File Offset: 0x00062B4B
	public void AudioPlay()
	{
		// In button mode, sound plays only while coolDown is true, which CooldownFalse and
		// CooldownTrue toggle. Outside button mode, coolDown is ignored.
		if (this.playAudio && this.coolDown && this.button)
		{
			this.audioSource.Play();
			return;
		}
		if (this.playAudio && !this.button)
		{
			this.audioSource.Play();
		}
	}

	// Token: 0x06000D9A RID: 3482 RVA: 0x0006498B File Offset: 0x00062B8B
	public void CooldownFalse()
	{
		this.coolDown = false;
	}

	// Token: 0x06000D9B RID: 3483 RVA: 0x00064994 File Offset: 0x00062B94
	public void CooldownTrue()
	{
		this.coolDown = true;
	}

	// Token: 0x04001176 RID: 4470
	private AudioSource audioSource;

	// Token: 0x04001177 RID: 4471
	private bool playAudio;

	// Token: 0x04001178 RID: 4472
	private bool coolDown = true;

	// Token: 0x04001179 RID: 4473
	public bool button;
}

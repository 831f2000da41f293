using UnityEngine;

// Token: 0x02000214 RID: 532
public class GUIAudioManager : MonoBehaviour
{
	// Token: 0x06000D7C RID: 3452 RVA: 0x0006456E File Offset: 0x0006266E
	private void Awake()
	{
		GUIAudioManager.instance = this;
		this.InitializePools();
	}

	// Token: 0x06000D7D RID: 3453 RVA: 0x0006457C File Offset: 0x0006267C
	private void InitializePools()
	{
		// Inactive children are included, so pooled sources may start disabled.
		this.clickAudioSources = this.clickAudioPool.GetComponentsInChildren<AudioSource>(true);
	}

	// Token: 0x06000D7E RID: 3454 RVA: 0x00064591 File Offset: 0x00062791
	public static void PlayAudioClip(GUIAudioType type)
	{
		// Only Click is handled. Calls made before Awake, or with any other type, do nothing.
		if (GUIAudioManager.instance != null && type == GUIAudioType.Click)
		{
			GUIAudioManager.instance.PlayClickAudio();
		}
	}

	// Token: 0x06000D7F RID: 3455 RVA: 0x000645B8 File Offset: 0x000627B8
	private void PlayClickAudio()
	{
		// The first idle source plays, so rapid clicks overlap instead of cutting each other off.
		foreach (AudioSource audioSource in this.clickAudioSources)
		{
			if (audioSource != null && !audioSource.isPlaying)
			{
				audioSource.Play();
				return;
			}
		}
		// When every source is busy, source 0 is restarted. The pool needs at least one
		// AudioSource.
		this.clickAudioSources[0].Stop();
		this.clickAudioSources[0].Play();
	}

	// Token: 0x04001160 RID: 4448
	private static GUIAudioManager instance;

	// Token: 0x04001161 RID: 4449
	[Header("Click")]
	public GameObject clickAudioPool;

	// Token: 0x04001162 RID: 4450
	private AudioSource[] clickAudioSources;
}

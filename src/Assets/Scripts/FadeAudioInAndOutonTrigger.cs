using System.Collections;
using UnityEngine;

// Token: 0x020001E1 RID: 481
public class FadeAudioInAndOutonTrigger : MonoBehaviour
{
	// Token: 0x06000C30 RID: 3120 RVA: 0x00059B7A File Offset: 0x00057D7A
	private void Start()
	{
		this.Player = GameObject.FindGameObjectWithTag("Player");
		if (!this.ManuelVolume)
		{
			// Unless ManuelVolume is set, the fade-in target is the volume the source has at
			// Start.
			this.FadeInVolume = this.AudioToFade.volume;
		}
	}

	// Token: 0x06000C31 RID: 3121 RVA: 0x00059BB2 File Offset: 0x00057DB2
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			// The running fade is stopped first so that an enter fade and an exit fade never run
			// together.
			base.StopAllCoroutines();
			base.StartCoroutine(this.FadeTo(this.FadeInVolume));
		}
	}

	// Token: 0x06000C32 RID: 3122 RVA: 0x00059BF0 File Offset: 0x00057DF0
	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == this.Player)
		{
			base.StopAllCoroutines();
			base.StartCoroutine(this.FadeTo(0f));
		}
	}

	private IEnumerator FadeTo(float target)
	{
		while (Mathf.Abs(this.AudioToFade.volume - target) > 0.001f)
		{
			// Each frame moves volume a fixed fraction, FadeSpeed, toward the target, independent
			// of time. At 0.1, fading from 1 to 0 takes about 66 frames to get within 0.001.
			// FadeSpeed must be above 0 for the loop to end.
			this.AudioToFade.volume = Mathf.Lerp(this.AudioToFade.volume, target, this.FadeSpeed);
			yield return null;
		}
		// The volume is snapped to the exact target once it is within the threshold.
		this.AudioToFade.volume = target;
	}

	// Token: 0x04000FFB RID: 4091
	private GameObject Player;

	// Token: 0x04000FFC RID: 4092
	public AudioSource AudioToFade;

	// Token: 0x04000FFD RID: 4093
	public bool ManuelVolume;

	// Token: 0x04000FFE RID: 4094
	public float FadeInVolume;

	// Token: 0x04000FFF RID: 4095
	public float FadeSpeed = 0.1f;
}

using System;
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

// Token: 0x0200021E RID: 542
public class RandomPlayAudio : MonoBehaviour
{
	// Token: 0x1700008F RID: 143
	// (get) Token: 0x06000DA0 RID: 3488 RVA: 0x00064B1B File Offset: 0x00062D1B
	private bool IsAllowed
	{
		get
		{
			return base.gameObject.activeInHierarchy;
		}
	}

	// Token: 0x06000DA1 RID: 3489 RVA: 0x00064B29 File Offset: 0x00062D29
	private void OnEnable()
	{
		// The first sound comes after a random delay taken from randomAudioTime x to y. Each call
		// schedules the next.
		base.Invoke("RandomAudio", CRandom.Range(this.randomAudioTime.x, this.randomAudioTime.y));
	}

	// Token: 0x06000DA2 RID: 3490 RVA: 0x00064B4C File Offset: 0x00062D4C
	private void OnDisable()
	{
		// This cancels the pending call so nothing fires while disabled. OnEnable schedules a
		// fresh one.
		base.CancelInvoke("RandomAudio");
	}

	// Token: 0x06000DA3 RID: 3491 RVA: 0x00064B5C File Offset: 0x00062D5C
	private void RandomAudio()
	{
		if (this.IsAllowed)
		{
			EasyAudioCore.PlayClip(this.randomAudioClips.GetRandomElement<AudioClip>(), new float?(this.clipsVolume), new VelsaVel.EasyAudio.AudioType?(VelsaVel.EasyAudio.AudioType.Creature), null, null, null, null, base.transform, null, null, new float?(120f), new float?(5f), new float?(25f), null, null);
		}
		// The next call is scheduled even when nothing was played, so the cycle never stops while
		// the component is enabled.
		base.Invoke("RandomAudio", CRandom.Range(this.randomAudioTime.x, this.randomAudioTime.y));
	}

	// Token: 0x0400118C RID: 4492
	[SerializeField]
	protected Vector2 randomAudioTime;

	// Token: 0x0400118D RID: 4493
	[SerializeField]
	protected AudioClip[] randomAudioClips;

	// Token: 0x0400118E RID: 4494
	[SerializeField]
	protected float clipsVolume = 0.4f;
}

using UnityEngine;
using VelsaVel.EasyInventory;

// Token: 0x020001DD RID: 477
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	// Token: 0x06000C1D RID: 3101 RVA: 0x00059388 File Offset: 0x00057588
	private void Awake()
	{
		// The last AudioPlayer to wake becomes the shared instance. The static methods below use
		// it without a null check, so one must have woken before they are called.
		AudioPlayer.instance = this;
		this.audioSource = base.GetComponent<AudioSource>();
	}

	// Token: 0x06000C1E RID: 3102 RVA: 0x0005939C File Offset: 0x0005759C
	private void Play(ItemType[] audioType)
	{
		if (this.audioSource != null)
		{
			// A listed item type picks a random clip from its own array, plays it and returns, so
			// later entries in audioType are ignored.
			foreach (ItemType itemType in audioType)
			{
				switch (itemType)
				{
				case ItemType.Drink:
					this.audioSource.clip = this.drinkClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				case ItemType.Fruit:
					this.audioSource.clip = this.fruitClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				case ItemType.Meat:
					this.audioSource.clip = this.meatClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				case ItemType.Pastry:
					this.audioSource.clip = this.pastryClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				case ItemType.Gooey:
					this.audioSource.clip = this.slimyClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				case ItemType.Vegetable:
					this.audioSource.clip = this.vegtableClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				case ItemType.Pill:
					this.audioSource.clip = this.pillClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				case ItemType.Medical:
					this.audioSource.clip = this.medicalpClips.GetRandomItem<AudioClip>();
					this.Stop();
					return;
				}
				// A type with no case falls back to a fruit clip and plays it. The loop then goes
				// on to the next entry, which may replace that clip.
				this.audioSource.clip = this.fruitClips.GetRandomItem<AudioClip>();
				this.Stop();
			}
		}
	}

	// Token: 0x06000C1F RID: 3103 RVA: 0x000594DE File Offset: 0x000576DE
	private void Play(AudioClip clip)
	{
		if (this.audioSource != null)
		{
			this.audioSource.clip = clip;
			this.Stop();
		}
	}

	// Token: 0x06000C20 RID: 3104 RVA: 0x000594FF File Offset: 0x000576FF
	private void Stop()
	{
		// AudioSource.Play restarts the source with whatever clip was just assigned. Every Play
		// overload ends here.
		this.audioSource.Play();
	}

	// Token: 0x06000C21 RID: 3105 RVA: 0x0005950C File Offset: 0x0005770C
	public static void PlayAudio(ItemType[] audioType)
	{
		AudioPlayer.instance.Play(audioType);
	}

	// Token: 0x06000C22 RID: 3106 RVA: 0x00059519 File Offset: 0x00057719
	public static void PlayErrorAudio()
	{
		AudioPlayer.instance.Play(AudioPlayer.instance.errorClip);
	}

	// Token: 0x06000C23 RID: 3107 RVA: 0x0005952F File Offset: 0x0005772F
	public static void PlayEquipAudio()
	{
		AudioPlayer.instance.Play(AudioPlayer.instance.equipClips.RandomItem<AudioClip>());
	}

	// Token: 0x04000FEA RID: 4074
	private static AudioPlayer instance;

	// Token: 0x04000FEB RID: 4075
	private AudioSource audioSource;

	// Token: 0x04000FEC RID: 4076
	[Header("2D Clips")]
	public AudioClip[] drinkClips;

	// Token: 0x04000FED RID: 4077
	public AudioClip[] fruitClips;

	// Token: 0x04000FEE RID: 4078
	public AudioClip[] meatClips;

	// Token: 0x04000FEF RID: 4079
	public AudioClip[] pastryClips;

	// Token: 0x04000FF0 RID: 4080
	public AudioClip[] slimyClips;

	// Token: 0x04000FF1 RID: 4081
	public AudioClip[] vegtableClips;

	// Token: 0x04000FF2 RID: 4082
	public AudioClip[] equipClips;

	// Token: 0x04000FF3 RID: 4083
	public AudioClip[] pillClips;

	// Token: 0x04000FF4 RID: 4084
	public AudioClip[] medicalpClips;

	// Token: 0x04000FF5 RID: 4085
	public AudioClip errorClip;
}

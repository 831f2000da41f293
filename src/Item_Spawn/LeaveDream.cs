/*
 * On player contact, plays a lava and/or water splash at the player, tells Sun to leave the dream,
 * and after three seconds restores CreepyDude's saved audio for lava only.
 */
using UnityEngine;

public class LeaveDream : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			if (this.lava)
			{
				SplashPool.PlaySplash(GameInfo.playerPos, SplashType.Lava);
			}
			if (this.water)
			{
				SplashPool.PlaySplash(GameInfo.playerPos, SplashType.Water);
			}
			Sun.instance.LeaveDream();
			base.Invoke("AudioCheck", 3f);
		}
	}

	private void AudioCheck()
	{
		// Both singletons are checked because they may be gone three seconds later.
		if (this.lava && CreepyDude.instance != null && AudioHandler.instance != null)
		{
			AudioHandler.instance.ChangeAudio(CreepyDude.instance.savedAudio);
		}
	}

	public bool lava;

	public bool water;
}

/*
 * Polls every 0.1 seconds and sets three StatsAndAchievements flags: entering the hills tower
 * area, the candy object being gone or inactive, and all world map locations being unlocked.
 */
using UnityEngine;

public class SmallACHECHECK : MonoBehaviour
{
	protected void Awake()
	{
		InvokeRepeating("CustomUpdate", 0.1f, 0.1f);
	}

	protected void CustomUpdate()
	{
		if (hillsTowerScene.Contains(GameInfo.playerPos) == true)
			StatsAndAchievements.getInstance.enteredHillsTower = true;

		if (candy == null || candy.activeSelf == false)
			StatsAndAchievements.getInstance.gotCandy = true;
		
		// This flag is written only while it is still false.
		if (WorldMap.AreAllLocationsUnlocked == true && StatsAndAchievements.getInstance != null && StatsAndAchievements.getInstance.allLocationsUnlocked == false)
			StatsAndAchievements.getInstance.allLocationsUnlocked = true;
	}

	public SpriteRenderer hillsTowerScene;
	public GameObject candy;
}

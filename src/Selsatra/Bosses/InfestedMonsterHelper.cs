/*
 * Watches the green shrooms that register themselves and starts the boss once shrooms have sat
 * inside the scene sprite's bounds long enough. The activation coroutine closes the vines, zeroes
 * the shroom's item amount, spawns smoke and starts the boss music. It then collects the shroom
 * after 0.5 s, activates the boss at the shroom's position 1.5 s later and destroys this helper.
 */
using VelsaVel.EasyInventory;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class InfestedMonsterHelper : MonoBehaviour
{
	public InfestedMonster boss;

	public SpriteRenderer scene;

	public GameObject shroomSmoke;

	private float shroomTime;

	List<GiveItemNew> shrooms = new List<GiveItemNew>();

	public static InfestedMonsterHelper Instance { get; private set; }
	private CoroutineHandle activateHandle;
	private bool IsActivating => activateHandle.IsRunning;

	public static void RegisterGreenShroom(GiveItemNew item)
	{
		// Shrooms that register before Awake sets Instance are not tracked.
		if (Instance != null)
		{
			Instance.shrooms.Add(item);
		}
	}

	private void Awake()
	{
		Instance = this;
		InvokeRepeating(nameof(Check), 1f, 1f);
	}

	void Check()
	{
		// Remove objects null = true
		for (int i = 0; i < shrooms.Count; i++)
		{
			if (shrooms[i] == null)
			{
				shrooms.RemoveAt(i);
			}
		}
		// Activate boss if shroom is inside

		foreach (var shroom in shrooms)
		{
			if (boss != null && shroom != null)
				if (scene.Contains(shroom.transform.position))
				{
					// shroomTime is never reset, so it sums shroom-seconds inside the scene; e.g.
					// one shroom inside for two checks, or two shrooms for one check, reaches 2.
					shroomTime += 1;

					// Delay
					if (shroomTime >= 2f && !IsActivating)
					{
						ActivateBoss(shroom);
					}
				}
		}
	}

	void ActivateBoss(GiveItemNew shroomItem)
	{
		activateHandle = Timing.RunCoroutineSingleton(ActivateBossWork(shroomItem), activateHandle);
	}

	private IEnumerator<float> ActivateBossWork(GiveItemNew shroomItem)
	{
		// Store previous data
		Vector2 shroomPosition = shroomItem.transform.position;

		// Close vines
		boss.CloseVines();

		// Consume stuff..
		shroomItem.itemAddAmount = 0;

		// Smoke and etc
		Extras.InstantiateObject(shroomSmoke, shroomPosition);

		// Prepare for boss music, etc.
		boss.PreActivate();

		yield return Timing.WaitForSeconds(0.5f);

		shroomItem.CollectItem(false);

		yield return Timing.WaitForSeconds(1.5f);

		// Activate boss
		boss.Activate(shroomPosition);

		// kill this script..
		Destroy(gameObject);
	}
}

/*
 * Keeps lists of scene components that register themselves through the static Register methods,
 * and drives them. Reading Instance makes an "event-manager" object on first use; Deregister and
 * IsPlayerAtGiveItem read the field instead and never create one. Tick forwards to each
 * GiveItemNew every 0.1 seconds. SignalSceneChanged starts a MEC coroutine that waits until the
 * scene has been fully loaded for one second, then runs each list's check on its non-null entries,
 * creatures first and dialogue last.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class EventManager : MonoBehaviour
{
	#region List fields

	private List<BaseController> creatures = new List<BaseController>();
	private List<Unload> unloads = new List<Unload>();
	private List<UnloadScene> unloadScenes = new List<UnloadScene>();
	private List<Creature> unloadCreatures = new List<Creature>();
	private List<GiveItemNew> giveItems = new List<GiveItemNew>();
	private List<Dialogue> dialogue = new List<Dialogue>();

	#endregion

	#region Instance

	private static EventManager instance;

	/// <summary>
	/// AddComponent runs Awake at once, so SingletonCheck already stores the new component before
	/// this assignment.
	/// </summary>
	private static EventManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("event-manager").AddComponent<EventManager>();
			}

			return instance;
		}
	}

	#endregion

	#region Getters

	public static bool IsPlayerAtGiveItem
	{
		get
		{
			if (instance == null)
			{
				return false;
			}

			// The first match returns at once, so null entries later in the list are only removed
			// on a later call.
			for (int i = 0; i < instance.giveItems.Count; ++i)
			{
				GiveItemNew item = instance.giveItems[i];

				if (item != null && item.atItem && item.allowed && item.itemType == GiveItemNew.ItemType2.Regular)
				{
					return true;
				}

				// Removes a destroyed entry in place; stepping i back keeps the item that shifted
				// into this slot from being skipped.
				if (item == null)
				{
					instance.giveItems.RemoveAt(i);
					--i;
				}
			}

			return false;
		}
	}

	#endregion

	private void Awake()
	{
		SingletonCheck();
		InvokeRepeating(nameof(Tick), 0.1f, 0.1f);
	}

	private void SingletonCheck()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	private void Tick()
	{
		giveItems.ForEach(item => item.Tick());
	}

	public static void SignalSceneChanged()
	{
		Instance.SignalSCeneChangedInternal();
	}

	private CoroutineHandle signalSceneChangedHandle;

	private void SignalSCeneChangedInternal()
	{
		// With SingletonBehavior.Abort, a call made while a previous run is still waiting starts
		// nothing new.
		signalSceneChangedHandle = Timing.RunCoroutineSingleton(
			SignalSceneChangedWork(), signalSceneChangedHandle, Segment.RealtimeUpdate,
			SingletonBehavior.Abort);
	}

	private IEnumerator<float> SignalSceneChangedWork()
	{
		// Wait until scene is fully loaded
		while (TimeManager.TimeSinceSceneFullyLoaded < 1f)
		{
			// In MEC this yield waits one frame, so the load time is checked every frame.
			yield return float.NegativeInfinity;
		}

		// Active checks
		foreach (BaseController item in creatures)
		{
			if (item != null)
			{
				item.ActiveWork();
			}
		}

		foreach (Creature item in unloadCreatures)
		{
			if (item != null)
			{
				item.LoadCheck();
			}
		}

		foreach (Unload item in unloads)
		{
			if (item != null)
			{
				item.ActiveWork();
			}
		}

		foreach (UnloadScene item in unloadScenes)
		{
			if (item != null)
			{
				item.ActiveCheck();
			}
		}

		foreach (Dialogue item in dialogue)
		{
			if (item != null)
			{
				item.PerformanceCheck();
			}
		}
	}

	public static void Register(UnloadScene unloadScene)
	{
		if (unloadScene != null && !Instance.unloadScenes.Contains(unloadScene))
		{
			Instance.unloadScenes.Add(unloadScene);
		}
	}

	public static void RegisterUnload(Unload unload)
	{
		if (unload != null && !Instance.unloads.Contains(unload))
		{
			Instance.unloads.Add(unload);
		}
	}

	public static void RegisterCreature(BaseController creature)
	{
		if (creature != null && !Instance.creatures.Contains(creature))
		{
			Instance.creatures.Add(creature);
		}
	}

	/// <summary>
	/// Overload by type: a Creature goes to unloadCreatures and later gets LoadCheck, not
	/// ActiveWork.
	/// </summary>
	public static void RegisterCreature(Creature creature)
	{
		if (creature != null && !Instance.unloadCreatures.Contains(creature))
		{
			Instance.unloadCreatures.Add(creature);
		}
	}

	public static void Register(GiveItemNew giveItem)
	{
		if (giveItem != null && !Instance.giveItems.Contains(giveItem))
		{
			Instance.giveItems.Add(giveItem);
		}
	}

	/// <summary>
	/// Uses the field, so it never creates a manager when none exists.
	/// </summary>
	public static void Deregister(GiveItemNew item)
	{
		if (item != null && instance != null && instance.giveItems.Contains(item))
		{
			instance.giveItems.Remove(item);
		}
	}

	public static void Register(Dialogue item)
	{
		if (item != null && !Instance.dialogue.Contains(item))
		{
			Instance.dialogue.Add(item);
		}
	}
}

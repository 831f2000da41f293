/*
 * Spawns each non-null prefab at this object's position callDelay seconds after the callback
 * chosen by callType.
 */
using UnityEngine;

public class InstantiatePrefabs : MonoBehaviour
{
	private void Awake()
	{
		if (callType == CallType.Awake)
			Invoke("InstantiatePrefabsWork", callDelay);
	}

	private void Start()
	{
		if (callType == CallType.Start)
			Invoke("InstantiatePrefabsWork", callDelay);
	}

	private void OnEnable()
	{
		if (callType == CallType.OnEnable)
			Invoke("InstantiatePrefabsWork", callDelay);
	}

	private void OnDisable()
	{
		// Cancelling here means that disabling the object before the delay ends spawns nothing; in
		// OnEnable mode, each re-enable schedules a new batch.
		CancelInvoke();
	}

	public void InstantiatePrefabsWork()
	{
		foreach (GameObject prefab in prefabs)
		{
			if (prefab != null)
			{
				Extras.InstantiateObject(prefab, transform.position);
			}
		}
	}


	public CallType callType;
	[Space(12)]
	public GameObject[] prefabs;
	public float callDelay = 2f;
}

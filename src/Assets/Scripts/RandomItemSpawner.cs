/*
 * One second after Start, hides all children, activates randomSpawnAmount of them at random 0.05
 * seconds later, and destroys those still inactive after another 0.05 seconds. Alreadydone makes
 * this run once, and setting it in the inspector skips it entirely.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomItemSpawner : MonoBehaviour
{
	private void Start()
	{
		Invoke("Check", 1);
	}

	private void Check()
	{
		if (Alreadydone == false)
		{
			items = ExtraFunctions.GetChildren(gameObject);

			foreach (GameObject x in items)
			{
				x.SetActive(false);
			}

			Invoke("RandomSpawn", 0.05f);
			Invoke("CleanUp", 0.1f);

			Alreadydone = true;
		}
	}

	private void RandomSpawn()
	{
		for (int i = 0; i < randomSpawnAmount; ++i)
		{
			int random = CRandom.Range(0, items.Count);

			if (items[random].activeInHierarchy == false)
			{
				items[random].SetActive(true);
				// Removing the chosen child keeps it out of later draws and out of CleanUp.
				items.Remove(items[random]);
			}
		}
	}

	private void CleanUp()
	{
		foreach (GameObject x in items)
		{
			if (x != null && x.activeInHierarchy == false)
				Destroy(x);
		}
	}


	public List<GameObject> items = new List<GameObject>();

	public int randomSpawnAmount;

	public bool Alreadydone;
}

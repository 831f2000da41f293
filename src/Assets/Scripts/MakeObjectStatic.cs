/*
 * Handles duplicates of a tag on Awake by destroying the other tagged objects, this one, or both,
 * according to the two flags.
 */
using UnityEngine;

public class MakeObjectStatic : MonoBehaviour
{
	private void Awake()
	{
		// When the first object found for the tag is this one, nothing is destroyed.
		if (GameObject.FindGameObjectWithTag(tagIdentification) != null &&
		GameObject.FindGameObjectWithTag(tagIdentification) != gameObject)
		{
			if (destroyOthers)
			{
				clones = GameObject.FindGameObjectsWithTag(tagIdentification);
				foreach (GameObject obj in clones)
				{
					if (obj != gameObject)
					{
						Destroy(obj);
					}
				}
			}

			if (destroyThis)
			{
				Destroy(gameObject);
			}
		}
	}


	public bool destroyThis;
	public bool destroyOthers;
	public string tagIdentification;

	private GameObject[] clones;
}

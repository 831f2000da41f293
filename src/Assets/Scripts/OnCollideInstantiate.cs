/*
 * On any 2D collision, rolls each path's objectChance and spawns that path's object at this
 * transform, then after 0.01 seconds destroys this object if destroyFirstHit is set.
 */
using System.Collections;
using UnityEngine;

public class OnCollideInstantiate : MonoBehaviour
{
	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Each collision starts a coroutine of its own.
		StartCoroutine(InstaniateStuff());
	}

	private IEnumerator InstaniateStuff()
	{
		foreach (PathContainer path in paths)
		{
			if (CRandom.Boolean(path.objectChance))
			{
				yield return new WaitForSeconds(0.001f);
				ExtraFunctions.InstaniateObject(path.objectPath, transform.position, transform.rotation);
			}
		}

		yield return new WaitForSeconds(0.01f);

		if (destroyFirstHit == true)
			Destroy(this.gameObject);
	}


	public bool destroyFirstHit = true;
	public bool onlyWorkForGround = true;
	public PathContainer[] paths;
}

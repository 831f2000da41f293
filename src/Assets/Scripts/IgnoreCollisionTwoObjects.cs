/*
 * Turns off physics contact between two groups of colliders once, at Start: each non-trigger
 * Collider2D on gameObject1 and its children against each non-trigger one on gameObject2 and its
 * children.
 */
using UnityEngine;

public class IgnoreCollisionTwoObjects : MonoBehaviour
{
	private void Start()
	{
		// In tag mode, an unset object is looked up by its tag, or falls back to this object when
		// the tag is empty; objects already set are kept.
		if (ignoreWithTag)
		{
			if (gameObject1 == null && tag1 != "")
				gameObject1 = GameObject.FindGameObjectWithTag(tag1);
			else if (gameObject1 == null)
				gameObject1 = this.gameObject;

			if (gameObject2 == null && tag2 != "")
				gameObject2 = GameObject.FindGameObjectWithTag(tag2);
			else if (gameObject2 == null)
				gameObject2 = this.gameObject;
		}

		if (gameObject1 != null)
			colliders1 = gameObject1.GetComponentsInChildren<Collider2D>();

		if (gameObject2 != null)
			colliders2 = gameObject2.GetComponentsInChildren<Collider2D>();

		foreach (Collider2D cA in colliders1)
		{
			if (cA != null && cA.isTrigger == false)
			{
				foreach (Collider2D cB in colliders2)
				{
					if (cB != null && cB.isTrigger == false)
					{
						Physics2D.IgnoreCollision(cA, cB, true);
					}
				}
			}
		}
	}


	public bool ignoreWithTag;

	public string tag1;
	public GameObject gameObject1;
	private Collider2D[] colliders1;

	public string tag2;
	public GameObject gameObject2;
	private Collider2D[] colliders2;
}

/*
 * Shrinks the object to zero scale every frame while the flag is set and the animator is disabled.
 */
using UnityEngine;

public class SetScale : MonoBehaviour
{
	public bool ifAnimDisabledSetScale;

	public Animator anim;

	private void Update()
	{
		if (ifAnimDisabledSetScale && !anim.enabled)
		{
			ChangeScale(0f);
		}
	}

	public void ChangeScale(float newScale)
	{
		base.transform.localScale = new Vector3(newScale, newScale, newScale);
	}
}

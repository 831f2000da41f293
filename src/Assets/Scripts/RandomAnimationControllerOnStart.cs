/*
 * On Start, picks one name from randomAnims and loads the Animator controller found at loadPath
 * plus that name from Resources.
 */
using UnityEngine;

public class RandomAnimationControllerOnStart : MonoBehaviour
{
	private void Start()
	{
		anim = GetComponent<Animator>();
		
		// A draw that matches no index leaves the current controller in place.
		int random = CRandom.Range(0, randomAnims.Length + 1);
		
		for (int i = 0; i < randomAnims.Length; ++i)
		{
			if (i == random)
			{
				anim.runtimeAnimatorController = Resources.Load(loadPath + randomAnims[i]) as RuntimeAnimatorController;
			}
		}
	}


	private Animator anim;

	public string loadPath;
	public string[] randomAnims;
}

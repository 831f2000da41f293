/*
 * Sets the Animator speed to a random value between minSpeed and maxSpeed on Start and, with
 * randomSpeedChange on, again every newSpeedTime seconds.
 */
using UnityEngine;

public class RandomAnimationSpeed : MonoBehaviour
{
	private void Start()
	{
		anim = GetComponent<Animator>();

		RandomSpeed();

		if (randomSpeedChange == true)
			InvokeRepeating("RandomSpeed", newSpeedTime, newSpeedTime);
	}

	private void RandomSpeed()
	{
		anim.speed = CRandom.Range(minSpeed, maxSpeed);
	}


	private Animator anim;

	public float minSpeed, maxSpeed;

	public bool randomSpeedChange;
	public float newSpeedTime;
}

/*
 * Shows or hides the WalkingAudio object: it starts hidden in Awake, and the two public methods
 * switch it on and off.
 */
using UnityEngine;

public class Villager : MonoBehaviour
{
	public GameObject WalkingAudio;

	private void Awake()
	{
		WalkingAudio.SetActive(value: false);
	}

	public void PlayWalkingSound()
	{
		WalkingAudio.SetActive(value: true);
	}

	public void StopWalkingSound()
	{
		WalkingAudio.SetActive(value: false);
	}
}

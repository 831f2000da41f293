/*
 * Stores the object tagged Player on Start; Update is empty.
 */
using UnityEngine;

public class SpawnAtPlayer : MonoBehaviour
{
	private void Start()
	{
		this.Player = GameObject.FindGameObjectWithTag("Player");
	}

	private void Update()
	{
	}


	private GameObject Player;
}

/*
 * Declares empty Start and Update callbacks and has no other behaviour.
 */
using UnityEngine;

public class SetParentHelper : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

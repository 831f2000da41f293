/*
 * Serializable pairing of a prize GameObject with an integer id.
 */
using System;
using UnityEngine;

[Serializable]
public class PrizeItem
{
	public GameObject prize;

	public int id;
}

/*
 * Keeps Train active only while the object tagged Player, looked up once in Awake, is inside this
 * trigger; Train starts inactive.
 */
using UnityEngine;

public class WhileInTriggerEnable : MonoBehaviour
{
	public GameObject Train;

	private GameObject Player;

	private void Awake()
	{
		Player = GameObject.FindGameObjectWithTag("Player");
		Train.SetActive(value: false);
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == Player)
		{
			Train.SetActive(value: true);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == Player)
		{
			Train.SetActive(value: false);
		}
	}
}

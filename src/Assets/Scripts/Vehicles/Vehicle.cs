/*
 * Carries the player along with a moving object. Each FixedUpdate measures how far the object
 * moved since the last step and, while playerInVehicle is set, moves the player by that amount
 * times modifier. With goByTrigger, trigger enter and exit set the flag; otherwise a poll every
 * 0.1 seconds sets it from an Overlap test within customRadius.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
	[HideInInspector]
	public Vector2 primativeVelocity;

	[HideInInspector]
	public Vector2 pos;

	[HideInInspector]
	public Vector2 lastPos;

	[HideInInspector]
	public bool goByTrigger = true;

	[HideInInspector]
	public float customRadius = 5f;

	[HideInInspector]
	public float modifier = 0.8f;

	[HideInInspector]
	public bool playerInVehicle;

	/// <summary>
	/// Says whether the next poll should report entering (true) or leaving (false), so InVehicle
	/// runs only on a change.
	/// </summary>
	[HideInInspector]
	public bool set;

	protected virtual void Start()
	{
		if (!goByTrigger)
		{
			InvokeRepeating("PhysicsUpdate", 0f, 0.1f);
		}
	}

	protected virtual void PhysicsUpdate()
	{
		if (!goByTrigger)
		{
			playerInVehicle = ExtraFunctions.Overlap((Vector2)base.transform.position, (Vector2)GameInfo.player.transform.position, customRadius);
			if (playerInVehicle && set)
			{
				InVehicle(isIn: true);
				set = false;
			}
			else if (!playerInVehicle && !set)
			{
				InVehicle(isIn: false);
				set = true;
			}
		}
	}

	protected virtual void FixedUpdate()
	{
		pos = base.transform.position;
		primativeVelocity = pos - lastPos;
		lastPos = base.transform.position;
		if (playerInVehicle)
		{
			// With modifier 0.8, a vehicle step of 0.1 units moves the player 0.08.
			GameInfo.player.transform.Translate(primativeVelocity * modifier, Space.World);
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		if (goByTrigger && other.gameObject == GameInfo.player)
		{
			InVehicle(isIn: true);
		}
	}

	protected virtual void OnTriggerExit2D(Collider2D other)
	{
		if (goByTrigger && other.gameObject == GameInfo.player)
		{
			InVehicle(isIn: false);
		}
	}

	private void InVehicle(bool isIn)
	{
		playerInVehicle = isIn;
	}
}

/*
 * Moves this object toward position2 while any tagged monkey controller allows attacks, and back
 * toward position1 otherwise. Start collects the MonkeyNEWController components from objects
 * tagged "NewMonkey" once. Check then polls that list every half second and sets the shared hide
 * flag, which Update reads each frame to ease the local position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraneMonkey : MonoBehaviour
{
	public Vector2 position1, position2;

	public float moveSpeed = 5f;

	List<MonkeyNEWController> monkeyControllers = new List<MonkeyNEWController>();

	bool hide;
    void Start()
    {
		foreach (var monkey in GameObject.FindGameObjectsWithTag("NewMonkey"))
		{
			if (monkey != null)
			{
				if (monkey.GetComponent<MonkeyNEWController>() != null)
				{
					monkeyControllers.Add(monkey.GetComponent<MonkeyNEWController>());
				}

			}
		}

		// The first poll waits half a second, and from then on Check reschedules itself.
		Invoke("Check", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
		if (hide == true)
		{
			Vector2 temp = transform.localPosition;
			// Each frame covers a fraction deltaTime*moveSpeed of the remaining gap, so the motion
			// eases out and only gets close to the target; if that fraction reaches 1, Lerp clamps
			// it and the object snaps.
			temp.x = Mathf.Lerp(temp.x, position2.x, Time.deltaTime * moveSpeed);
			temp.y = Mathf.Lerp(temp.y, position2.y, Time.deltaTime * moveSpeed);

			transform.localPosition = temp; 
		}
		else if (hide == false)
		{
			Vector2 temp = transform.localPosition;
			temp.x = Mathf.Lerp(temp.x, position1.x, Time.deltaTime * moveSpeed);
			temp.y = Mathf.Lerp(temp.y, position1.y, Time.deltaTime * moveSpeed);

			transform.localPosition = temp;
		}
    }

	void Check()
	{
		int idleMonkeys = 0;
		// A controller that has been destroyed counts as idle, and the first controller found with
		// attackAllowed ends the scan.
		foreach (var monkeys in monkeyControllers)
		{
			if (monkeys != null)
			{
				if (monkeys.attackAllowed == true)
				{
					hide = true;
					break;
				}
				else
				{
					idleMonkeys++;
				}
			}
			else
			{
				idleMonkeys++;
			}
		}

		// With an empty list the count is 0 >= 0, so hide becomes false; if any monkey is
		// attacking, this test fails and hide stays true.
		if (idleMonkeys >= monkeyControllers.Count)
		{
			hide = false;
		}
		// Cancelling first keeps only one pending Check, even if another call scheduled one.
		CancelInvoke("Check");
		Invoke("Check", 0.5f);
	}
}

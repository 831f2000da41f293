/*
 * Sets this object's active state from an int converted with ToBool.
 */
using UnityEngine;

public class SetGameObjectsActiveState : MonoBehaviour
{
	public void SetActiveState(int active)
	{
		this.gameObject.SetActive(active.ToBool());
	}
}

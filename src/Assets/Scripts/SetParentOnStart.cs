/*
 * Reparents this transform to newParent in the callback chosen by callType, keeping its world
 * position; in OnEnable mode this repeats on each enable.
 */
using UnityEngine;

public class SetParentOnStart : MonoBehaviour
{
	private void Awake()
	{
		if (callType == CallType.Awake)
			transform.SetParent(newParent, true);
	}

	private void Start()
	{
		if (callType == CallType.Start)
			transform.SetParent(newParent, true);
	}

	private void OnEnable()
	{
		if (callType == CallType.OnEnable)
			transform.SetParent(newParent, true);
	}


	public CallType callType;
	[Space(10f)]
	public Transform newParent;
}

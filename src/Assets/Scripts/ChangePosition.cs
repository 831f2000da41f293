/*
 * Moves the object once by transformation in world space, translateIn seconds after it starts; for
 * example, (1, 2, 0) plus (0, 3, 0) ends at (1, 5, 0).
 */
using UnityEngine;

public class ChangePosition : MonoBehaviour
{
	public Vector3 transformation;
	public float translateIn = 1f;
	private Vector3 pos
	{
		get
		{
			return base.transform.position;
		}
		set
		{
			base.transform.position = value;
		}
	}

	private void Start()
	{
		Invoke("TransformWork", translateIn);
	}

	private void TransformWork()
	{
		pos = new Vector3(pos.x + transformation.x, pos.y, pos.z);
		pos = new Vector3(pos.x, pos.y + transformation.y, pos.z);
		pos = new Vector3(pos.x, pos.y, pos.z + transformation.z);
	}
}

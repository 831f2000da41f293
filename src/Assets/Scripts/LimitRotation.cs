/*
 * Clamps the z rotation every physics step to within limitRange degrees of the angle it had in
 * Awake.
 */
using UnityEngine;

public class LimitRotation : MonoBehaviour
{
	private void Awake()
	{
		origAngle = angle;
	}

	private void FixedUpdate()
	{
		transform.eulerAngles = new Vector3(0, 0, ClampAngle(angle, origAngle - limitRange, origAngle + limitRange));
	}

	private float ClampAngle(float angle, float min, float max)
	{
		// Near 0 degrees, values above 180 are made negative so the clamp works across the wrap:
		// with an origin of 10 and a range of 30, an angle of 300 becomes -60, is clamped to -20
		// and is returned as 340.
		if (angle < 90 || angle > 270)
		{
			if (angle > 180) angle -= 360;
			if (max > 180) max -= 360;
			if (min > 180) min -= 360;
		}

		angle = Mathf.Clamp(angle, min, max);

		if (angle < 0) angle += 360;
		
		return angle;
	}
	
	
	public float limitRange = 30f;

	private float angle => transform.rotation.eulerAngles.z;
	private float origAngle;
}

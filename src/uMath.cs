/*
 * Easing curves for input 0 to 1: SmoothStep is flat at both ends, and the other is quintic
 * ease-out.
 */
using UnityEngine;

public static class uMath
{
	public static float SmoothStep(float t)
	{
		return t * t * (3f - 2f * t);
	}

	public static float HarderInSofterOut(float valueFrom0to1)
	{
		return 1f - Mathf.Pow(1f - valueFrom0to1, 5f);
	}
}

/*
 * Gives per-axis screen scale relative to a base resolution, 1920x1080 by default; for example,
 * 1280x720 yields (0.667, 0.667).
 */
using UnityEngine;

public static class uScreen
{
	private static readonly Vector2 defaultBaseResolution = new Vector2(1920f, 1080f);

	public static Vector2 GetMultipierFromBaseResolution()
	{
		return GetMultipierFromBaseResolution(defaultBaseResolution);
	}

	public static Vector2 GetMultipierFromBaseResolution(Vector2 baseResolution)
	{
		return new Vector2((float)Screen.width / baseResolution.x, (float)Screen.height / baseResolution.y);
	}
}

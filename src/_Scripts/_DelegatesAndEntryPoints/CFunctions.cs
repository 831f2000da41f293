/*
 * Linearly blends one colour toward another, with or without the alpha channel.
 */
using UnityEngine;

public static class CFunctions
{
	public static Color LerpColour(this Color from, Color to, float speed)
	{
		Color result = new Color(Mathf.Lerp(from.r, to.r, speed), Mathf.Lerp(from.g, to.g, speed), Mathf.Lerp(from.b, to.b, speed), Mathf.Lerp(from.a, to.a, speed));
		return result;
	}

	public static Color LerpColour(Color from, Color to, bool includeAlpha, float speed)
	{
		Color result = from;

		result.r = Mathf.Lerp(from.r, to.r, speed);
		result.g = Mathf.Lerp(from.g, to.g, speed);
		result.b = Mathf.Lerp(from.b, to.b, speed);
		// When includeAlpha is false, the result keeps from's alpha. Mathf.Lerp clamps speed to
		// 0..1.
		if (includeAlpha == true)
			result.a = Mathf.Lerp(from.a, to.a, speed);

		return result;
	}
}

/*
 * Holds one static light range multiplier shared by every caller, starting at 1.
 */
using UnityEngine;

public class LightManager : MonoBehaviour
{
	public static float RangeModifier
	{
		get
		{
			return LightManager.rangeModifier;
		}
		set
		{
			LightManager.rangeModifier = value;
		}
	}

	private static float rangeModifier = 1f;
}

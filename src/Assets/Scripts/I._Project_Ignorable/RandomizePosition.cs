/*
 * Nudges this object once, on Awake, by a random offset in world or local space as space selects.
 */
using UnityEngine;

public class RandomizePosition : MonoBehaviour
{
	#region Private
	[SerializeField] private Vector2 horizontalRange = new Vector2(-0.1f, 0.1f);
	[SerializeField] private Vector2 verticalRange = new Vector2(-0.1f, 0.1f);

	/// <summary>
	/// A positive value replaces both ranges with a symmetric one: 0.5 passes -0.5 and 0.5 to
	/// CRandom.Range on each axis. Zero or a negative value uses horizontalRange and verticalRange.
	/// </summary>
	[SerializeField] private float overrideAllRange = 0;
	[Space(6)]
	[SerializeField] private Space space = Space.Self;
	#endregion

	#region Private
	private bool OverrideValue { get { return overrideAllRange > 0; } }
	private Vector3 RandomValue
	{
		get
		{
			// The Vector2 converts to a Vector3 with z of 0, so depth is never changed.
			if(overrideAllRange > 0) { return new Vector2(CRandom.Range(-overrideAllRange, overrideAllRange), CRandom.Range(-overrideAllRange, overrideAllRange)); }

			return new Vector2(CRandom.Range(horizontalRange), CRandom.Range(verticalRange));
		}
	}
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		Randomize();
	}
	#endregion

	#region Private
	private void Randomize()
	{
		switch (space)
		{
			case Space.World:
				transform.position += RandomValue;
				break;
			case Space.Self:
				transform.localPosition += RandomValue;
				break;
		}
	}
	#endregion
}

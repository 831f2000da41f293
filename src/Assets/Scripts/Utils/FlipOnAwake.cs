/*
 * Mirrors the object once on Awake by negating its local x scale.
 */
using UnityEngine;

public class FlipOnAwake : MonoBehaviour
{
	void Awake()
	{
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}
}

/*
 * Registers its GameObject with PerformanceHandler as a collider loader for its lifetime and adds
 * a -loader suffix to its name; OnDestroy removes the registration.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
	#region MonoBehaviour
	private void Awake()
	{
		PerformanceHandler.RegisterColliderLoader(gameObject); gameObject.name += "-loader";
	}

	private void OnDestroy()
	{
		PerformanceHandler.DeregisterColliderLoader(gameObject);
	}
	#endregion
}

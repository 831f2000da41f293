/*
 * Before each custom update, checks the master GameObject. When destroy is set and master is null,
 * or destroyed (which Unity's null check also catches), this GameObject is destroyed.
 */
using UnityEngine;

public class CloneGameObjectState : CustomUpdateMonoBehaviour
{
	#region Protected
	[SerializeField] private GameObject master = null;

	[Space(6)]
	[Tooltip("If the master GameObject is null, this GameObject will be destroyed.")]
	[SerializeField] private bool destroy = false;
	#endregion

	#region CustomUpdateMonoBehaviour
	protected override void OnPreCustomUpdate()
	{
		CloneState();
	}
	#endregion

	#region Private
	private void CloneState()
	{
		if (destroy && master == null) { Destroy(gameObject); }
	}
	#endregion
}

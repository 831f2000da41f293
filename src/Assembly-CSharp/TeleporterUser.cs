/*
 * Marks an object as teleportable and can redirect gameObject and transform to a referenced
 * object, which teleporters then move instead. IsPlayer compares that object or its root with the
 * player.
 */
using UnityEngine;

public class TeleporterUser : MonoBehaviour
{
	[SerializeField]
	protected bool customGameObject;
	[SerializeField]
	protected GameObject gameObjectReference;

	public new GameObject gameObject
	{
		get
		{
			if (customGameObject == false)
				return base.gameObject;

			return gameObjectReference;
		}
	}

	public new Transform transform => gameObject.transform;

	public bool IsPlayer => gameObject == Player.GameObject || transform.root.gameObject == Player.GameObject;
}

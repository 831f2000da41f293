/*
 * Holds small serializable data pairs: a GameObject with a 2D position, a GameObject with an
 * active flag, and minimum and maximum bounds on X and Y.
 */
using UnityEngine;

[System.Serializable]
public class CustomGameObject
{
	public GameObject gameobject;
	public Vector2 position;

	public CustomGameObject(GameObject gameobject, Vector2 position)
	{
		this.gameobject = gameobject;
		this.position = position;
	}
}

[System.Serializable]
public class CustomGameObject2
{
	public GameObject gameObject;
	public bool activeSelf;

	public CustomGameObject2(GameObject gameObject, bool activeSelf)
	{
		this.gameObject = gameObject;
		this.activeSelf = activeSelf;
	}
}

[System.Serializable]
public class CustomVector
{
	public float minX;
	public float maxX;
	public float minY;
	public float maxY;

	/// <summary>
	/// The Y bounds default to 0, so a call with only X values yields a zero Y range.
	/// </summary>
	public CustomVector(float minX, float maxX, float minY = 0, float maxY = 0)
	{
		this.minX = minX;
		this.maxX = maxX;
		this.minY = minY;
		this.maxY = maxY;
	}
}

/*
 * Sets this Renderer's sorting layer and order to the inspector values changeTime seconds after
 * Start, after a 0.001 second delay by default.
 */
using UnityEngine;

public class MoveRenderLayerOnStart : MonoBehaviour
{
	private void Start()
	{
		Invoke("MoveLayer", changeTime);
	}

	private void MoveLayer()
	{
		thisRenderer = GetComponent<Renderer>();
		thisRenderer.sortingLayerName = sortingLayer;
		thisRenderer.sortingOrder = sortingOrder;
	}


	public float changeTime = 0.001f;

	private Renderer thisRenderer;

	public string sortingLayer;
	public int sortingOrder;
}

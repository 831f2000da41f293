/*
 * Draws a LineRenderer through a list of objects, moving each vertex to its object's current
 * position every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineRendererHelper : MonoBehaviour
{
	private void Start()
	{
		line = GetComponent<LineRenderer>();

		// With useChildren set, the inspector list is replaced by this object's children.
		if (useChildren == true)
			points = ExtraFunctions.GetChildren(gameObject);

		line.SetVertexCount(points.Count);
	}

	private void Update()
	{
		for (int i = 0; i < points.Count; i++)
			line.SetPosition(i, points[i].transform.position);
	}


	public List<GameObject> points = new List<GameObject>();

	private LineRenderer line;
	public bool useChildren;
}

/*
 * Draws a polyline through 2D points as editor gizmos, with a sphere at each point.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CGizmos
{
	public static void RenderLines(List<Vector2> points, float pointRadius = 1)
	{
		for (int i = 0; i < points.Count; i++)
		{
			Vector2 current = points[i];

			Gizmos.DrawSphere(current, pointRadius);
			// The last point has no successor, so it gets only a sphere.
			if (i + 1 < points.Count) Gizmos.DrawLine(current, points[i + 1]);
		}
	}
}

/*
 * Declares the choices for polygon triangulation: winding orientation, algorithm, and constraint
 * mode; DTSweep is the only algorithm.
 */
using UnityEngine;

namespace FunkyCode.Utilities.Polygon2DTriangulation {
	public enum Orientation { CW, CCW, Collinear }

	public enum TriangulationAlgorithm {
		DTSweep
	}
	public enum TriangulationMode {
		Unconstrained,
		Constrained,
		Polygon
	};

}

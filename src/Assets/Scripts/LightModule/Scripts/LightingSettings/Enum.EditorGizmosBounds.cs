/*
 * Sets gizmo bounds drawing: none, or a rectangle; None is 0.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum EditorGizmosBounds { None, Rectangle }
}

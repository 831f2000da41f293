/*
 * Sets when gizmos draw: never, only when selected, or always.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum EditorDrawGizmos { Disabled, Selected, Always }
}

/*
 * Lists layer sorting choices: none, or ascending or descending by the Z or Y axis.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
	public enum LayerSorting { None, ZAxisLower, ZAxisHigher, YAxisLower, YAxisHigher };
}

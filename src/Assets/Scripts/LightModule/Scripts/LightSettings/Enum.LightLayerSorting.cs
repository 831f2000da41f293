/*
 * Lists light layer sorting rules: by sorting layer, by distance, by axis, or isometric.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
	public enum LightLayerSorting {
		None,
		SortingLayerAndOrder,
		DistanceToLight,
		YDistanceToLight,
		YAxisLower, YAxisHigher,
		ZAxisLower, ZAxisHigher,
		Isometric
	};
}

/*
 * Lists the tilemap kinds a light collider can read: rectangle, isometric, hexagon, or
 * SuperTilemapEditor.
 */
using UnityEngine;

namespace FunkyCode.LightTilemapCollider {
	public enum MapType {
		UnityRectangle,
		UnityIsometric,
		UnityHexagon,
		SuperTilemapEditor
	}
}

/*
 * Lists the sources of tilemap shadows: none, grid, sprite physics shape, or composite collider.
 */
using UnityEngine;

namespace FunkyCode.LightTilemapCollider {
	public enum ShadowType {
		None,
		Grid,
		SpritePhysicsShape,
		CompositeCollider
	}
}

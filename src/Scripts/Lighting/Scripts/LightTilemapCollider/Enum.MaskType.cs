/*
 * Lists how a tilemap is masked: none, by grid, sprite, bumped sprite, or sprite physics shape.
 */
using UnityEngine;

namespace FunkyCode.LightTilemapCollider {
	public enum MaskType {
		None,
		Grid,
		Sprite,
		BumpedSprite,
		SpritePhysicsShape
	}
}

/*
 * Chooses which tiles cast shadows: all tiles, or only tiles with colliders.
 */
using UnityEngine;

namespace FunkyCode {
	public enum ShadowTileType {
		AllTiles, ColliderOnly 
	}
}

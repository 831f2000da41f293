/*
 * Declares the handler signature for 2D light collision events: one LightCollision2D argument, no
 * result.
 */
using UnityEngine;

namespace FunkyCode.EventHandling {
	public delegate void CollisionEvent2D(LightCollision2D collision);

}

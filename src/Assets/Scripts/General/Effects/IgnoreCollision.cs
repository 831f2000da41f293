/*
 * On start, disables 2D physics collisions between layer 11 and layers 8 and 31.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour
{
	void Start() {
        Physics2D.IgnoreLayerCollision(8, 11);
		Physics2D.IgnoreLayerCollision(31, 11);
	}
}

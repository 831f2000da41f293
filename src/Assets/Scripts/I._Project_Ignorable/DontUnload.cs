/*
 * Holds six inspector flags, one per kind of component, and has no behaviour of its own; whatever
 * reads them gives them meaning.
 */
using UnityEngine;

public class DontUnload : MonoBehaviour
{
	public bool animator;
	public bool renderer;
	public bool light;
	public bool audio;
	public bool rigidbody;
	public bool colliders;
}

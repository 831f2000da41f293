/*
 * Empty component that adds no fields or behaviour beyond being present on a GameObject.
 */
using UnityEngine;

public class IgnoreWater : MonoBehaviour
{
}

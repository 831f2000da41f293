/*
 * An empty MonoBehaviour with no fields or methods, so it adds no runtime behavior.
 */
using UnityEngine;


public class EditorNote : MonoBehaviour
{
}

/*
 * Null-tolerant helpers for toggling GameObjects and listing direct children; the collection
 * versions route each element through SetActiveSafely.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Skips null objects and calls SetActive only when activeSelf differs, so repeated calls
        /// with the same value do nothing.
        /// </summary>
        public static void SetActiveSafely(this GameObject gameObject, bool value)
        {
            if (gameObject != null && gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
        /// <summary>
        /// A null or empty list is ignored.
        /// </summary>
        public static void SetAllActive(this List<GameObject> gameObjects, bool value)
        {
            if (!gameObjects.IsNullOrEmpty())
            {
                foreach (GameObject gameObject in gameObjects)
                {
                    gameObject.SetActiveSafely(value);
                }
            }
        }
        public static void SetAllActive(this GameObject[] gameObjects, bool value)
        {
            if (!gameObjects.IsNullOrEmpty())
            {
                foreach (GameObject gameObject in gameObjects)
                {
                    gameObject.SetActiveSafely(value);
                }
            }
        }
        /// <summary>
        /// Children are returned in sibling order; a null object or one with no children yields
        /// null, not an empty array, so callers must check for null.
        /// </summary>
        public static GameObject[] GetImmediateChildren(this GameObject gameObject)
        {
            if (gameObject != null && gameObject.transform.childCount > 0)
            {
                GameObject[] immediateChildren = new GameObject[gameObject.transform.childCount];
                for (int i = 0; i < immediateChildren.Length; i++)
                {
                    immediateChildren[i] = gameObject.transform.GetChild(i).gameObject;
                }
                return immediateChildren;
            }
            return null;
        }
    }
}

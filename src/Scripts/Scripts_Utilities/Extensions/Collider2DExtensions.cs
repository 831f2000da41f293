/*
 * Rebuilds a PolygonCollider2D from a sprite's physics shape and collects the distinct GameObjects
 * behind a set of 2D colliders.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class Collider2DExtensions
    {
        public static void TryUpdateShapeToAttachedSprite(this PolygonCollider2D collider)
        {
            // Requires a SpriteRenderer on the collider's own GameObject.
            collider.UpdateShapeToSprite(collider.GetComponent<SpriteRenderer>().sprite);
        }
        public static void UpdateShapeToSprite(this PolygonCollider2D collider, Sprite sprite)
        {
            if (collider != null && sprite != null)
            {
                // One collider path per physics shape; the single list is cleared and refilled for
                // each shape, and the collider is recorded for editor undo before the paths are
                // set.
                collider.pathCount = sprite.GetPhysicsShapeCount();
                List<Vector2> path = new List<Vector2>();
                EditorUndo.RecordUndo(collider);
                for (int p = 0; p < collider.pathCount; p++)
                {
                    path.Clear();
                    sprite.GetPhysicsShape(p, path);
                    collider.SetPath(p, path.ToArray());
                }
            }
        }
        public static List<GameObject> GetAttachedGameObjects(this Collider2D[] colliders)
        {
            List<GameObject> result = new List<GameObject>();
            if (!colliders.IsNullOrEmpty())
            {
                foreach(Collider2D item in colliders)
                {
                    // Several colliders on one object add it once; order follows first appearance,
                    // and null or empty input gives an empty list.
                    if (item != null && !result.Contains(item.gameObject))
                    {
                        result.Add(item.gameObject);
                    }
                }
            }
            return result;
        }
    }
}

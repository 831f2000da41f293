/*
 * Null and liveness checks for IDamageableEntity. IsNull also calls Equals(null), so a destroyed
 * Unity object implementing the interface counts as null. IsValidAndActive further requires an
 * active GameObject.
 */
using UnityEngine;

namespace VelsaVel.EasyEntities
{
    public static class IDamageableEntityExtensions
    {
        public static bool IsNull(this IDamageableEntity entity)
        {
            return entity == null || entity.Equals(null);
        }
        public static bool IsValid(this IDamageableEntity entity)
        {
            return !entity.IsNull();
        }
        public static bool IsValidAndActive(this IDamageableEntity entity)
        {
            return entity.IsValid() && entity.GetGameObject() != null && entity.GetGameObject().activeInHierarchy;
        }
    }
}

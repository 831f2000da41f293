/*
 * Keeps a list of registered IDamageableEntity objects on a lazily created manager object and lets
 * callers find the entities whose GetGameObject matches a given GameObject. Only Register creates
 * the manager; lookup and Deregister do nothing while it doesn't exist.
 */
using VelsaVel.EasyEntities;
using VelsaVel.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.EasyEntities {
    public class DamagableEntitiesManager : MonoBehaviour {
        static DamagableEntitiesManager instance;
        /// <summary>
        /// The manager isn't marked DontDestroyOnLoad, so if its object is destroyed, the next
        /// Register starts a new, empty list.
        /// </summary>
        static DamagableEntitiesManager SafeInstance {
            get {
                if (instance == null) {
                    instance = new GameObject("damageable-entities-manager").AddComponent<DamagableEntitiesManager>();
                }
                return instance;
            }
        }

        /// <summary> Poopy system, use GetComponents[] instead. </summary>
        [System.Obsolete("Poopy system, use GetComponents[] instead.")]
        public static List<VelsaVel.EasyEntities.IDamageableEntity> TryGetAttachedEntities(GameObject gameObject) {
            List<VelsaVel.EasyEntities.IDamageableEntity> entities = new List<VelsaVel.EasyEntities.IDamageableEntity>();
            if (instance != null && gameObject != null) {
                foreach (VelsaVel.EasyEntities.IDamageableEntity registeredEntity in instance.registeredEntities) {
                    if (registeredEntity != null && registeredEntity.GetGameObject().Equals(gameObject)) {
                        entities.Add(registeredEntity);
                    }
                }
            } 
            // Returns null rather than an empty list when nothing matches or no manager exists.
            return entities.IsNullOrEmpty() ? null : entities;
        }

        /// <summary>
        /// Registering the same entity twice adds it twice; Deregister removes one occurrence per
        /// call.
        /// </summary>
        public static void Register(IDamageableEntity entity) {
            SafeInstance.registeredEntities.Add(entity);
        }
        public static void Deregister(IDamageableEntity entity) {
            if (instance != null) {
                instance.registeredEntities.Remove(entity);
            }
        }

        List<VelsaVel.EasyEntities.IDamageableEntity> registeredEntities = new List<VelsaVel.EasyEntities.IDamageableEntity>();
    }
}

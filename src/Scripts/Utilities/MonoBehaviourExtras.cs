/*
 * Creates singleton-style MonoBehaviours on new GameObjects named after their type, optionally
 * kept across scene loads.
 */
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class MonoBehaviourExtras
    {
        public static T CreateInstanceCheck<T>(ref T existingInstance, bool dontDestroyOnSceneChange = false) where T : MonoBehaviour
        {
             // Assigns through ref, so the caller's field holds the new instance and later calls
             // return it.
             if (existingInstance == null) return existingInstance = CreateInstance<T>(dontDestroyOnSceneChange);
            return existingInstance;
        }

        public static T CreateInstance<T>(bool dontDestroyOnSceneChange = false) where T : MonoBehaviour
        {
            T newInstance = new GameObject(EStringE.AddSpacesToSentence(typeof(T).Name, false).ToLower().Replace(" ", "-")).AddComponent<T>();
            if (dontDestroyOnSceneChange) Object.DontDestroyOnLoad(newInstance.gameObject);
            return newInstance;
        }
    }
}

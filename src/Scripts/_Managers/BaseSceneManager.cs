using UnityEngine;

// ----- Base Scene Manager ----- (BaseSceneManager.cs)
// Holds the persistent scene manager instance.
public class BaseSceneManager : MonoBehaviour
{
    // -- Runtime
    protected static BaseSceneManager instance;
    protected static BaseSceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("base-scene-manager").AddComponent<BaseSceneManager>();
                // Keeps the lazily created manager alive across scene loads.
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}

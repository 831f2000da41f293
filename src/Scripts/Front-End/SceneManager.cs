/*
 * Wraps Unity's scene manager behind static calls backed by a lazily created, persistent instance.
 * The first access to SafeInstance builds that object and hooks Unity's scene events. Those events
 * keep loadedScenes in step and raise onSceneLoaded with the new active scene's build index.
 * IsLoaded queries Unity's live scene list, and LoadInGameScene wraps an additive load with switch
 * notifications to BaseScene and CameraController.
 */
using VelsaVel.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

using Scene = UnityEngine.SceneManagement.Scene;

/// <summary>
/// serializable class with built-in methods to store and manage known scenes via the scene manager
/// </summary>
public class SceneManager : MonoBehaviour
{
    #region Singleton    
    private static SceneManager instance;
    /// <summary>
    /// a safe static reference
    /// </summary>
    private static SceneManager SafeInstance
    {
        get
        {
            if (instance == null)
            {
                // The object name is the type name spaced, lower-cased and hyphenated.
                // DontDestroyOnLoad keeps it across single-mode loads, and Initialize runs only
                // here, so events are subscribed once per instance.
                instance = new GameObject(nameof(SceneManager).AddSpacesToSentence().ToLower().Replace(" ", "-")).AddComponent<SceneManager>();
                DontDestroyOnLoad(instance.gameObject);
                instance.Initialize();
            }

            return instance;
        }
    }
    #endregion

    #region Events
    /// <summary>
    /// Raised from activeSceneChanged rather than sceneLoaded, with the build index of the scene
    /// becoming active.
    /// </summary>
    public static System.Action<int> onSceneLoaded;
    protected void Initialize()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChangedInternal;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloaded;
    }
    private static void OnActiveSceneChangedInternal(Scene from, Scene to)
    {
        onSceneLoaded?.Invoke(to.buildIndex);
    }
    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SafeInstance.loadedScenes.Add(scene);
    }
    private static void OnSceneUnloaded(Scene scene)
    {
        SafeInstance.loadedScenes.Remove(scene);
    }
    #endregion

    public static Scene GetActiveScene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene();
    public static bool IsLoaded(Scene scene)
    {
        // A match on any one of name, path or build index counts as loaded. ActualLoadedScenes
        // returns null rather than an empty list, hence the null-or-empty guard.
        if (!SafeInstance.ActualLoadedScenes.IsNullOrEmpty())
        {
            foreach (var s in SafeInstance.ActualLoadedScenes)
            {
                if (s.name == scene.name || s.path == scene.path || s.buildIndex == scene.buildIndex)
                    return true;
            }
        }

        return false;
    }
    public static bool IsLoaded(string sceneNameOrPath)
    {
        if (!SafeInstance.ActualLoadedScenes.IsNullOrEmpty())
        {
            foreach (var s in SafeInstance.ActualLoadedScenes)
            {
                // Accepts the bare name, the full asset path, or the path without the Assets/
                // prefix and .unity extension; for example Assets/Levels/Town.unity also matches
                // Levels/Town.
                if (sceneNameOrPath.EqualsAny(s.name, s.path, s.path.Replace("Assets/", "").Replace(".unity", "")))
                    return true;
            }
        }

        return false;
    }

    private System.Collections.Generic.List<Scene> loadedScenes = new();
    private System.Collections.Generic.List<Scene> ActualLoadedScenes
    {
        get
        {
            // Rebuilt from Unity's scene count on every read, so it reflects what Unity reports at
            // that moment, independent of loadedScenes.
            System.Collections.Generic.List<Scene> actualScenes = new();
            if (UnityEngine.SceneManagement.SceneManager.sceneCount > 0)
            {
                for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
                {
                    actualScenes.Add(UnityEngine.SceneManagement.SceneManager.GetSceneAt(i));
                }
            }

            return actualScenes.IsNullOrEmpty() ? null : actualScenes;
        }
    }


    #region Misc Public Methods
    public static AsyncOperation LoadSceneAsync(string sceneName) => UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
    public static void LoadScene(string sceneName) => UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    public static void LoadInGameScene(string sceneName = null, bool singleton = true)
    {
        // BaseScene is notified before the load and CameraController after it, even when sceneName
        // is null or empty and nothing loads.
        BaseScene.OnSwitchScene();

        if (!sceneName.IsNullOrEmpty())
        {
            // With singleton true an already loaded scene is skipped; false allows duplicate
            // additive copies.
            if (!singleton || !IsLoaded(sceneName))
            {
                Debug.Log("Loading in-game scene: " + sceneName);
                UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);           
            }
        }

        CameraController.OnSwitchScene();
    }
    public static void UnloadInGameScene(string sceneName)
    {
        if (!sceneName.IsNullOrEmpty())
        {
            // The unload is asynchronous and its operation is discarded, so the scene may still be
            // loaded when this returns.
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(sceneName, UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
    }
    #endregion
}

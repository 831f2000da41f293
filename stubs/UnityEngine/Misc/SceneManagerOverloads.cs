// Stand-in for UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(string, UnloadSceneOptions).
namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        /// <summary>
        /// Ignores options, unlike Unity's overload.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string name, UnloadSceneOptions options) => UnloadSceneAsync(GetSceneByName(name));
    }
}

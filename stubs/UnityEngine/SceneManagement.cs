// Stand-in for UnityEngine.SceneManagement: scenes are built by code that the start registers under each name.
using System;
using System.Linq;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public enum UnloadSceneOptions { None, UnloadAllEmbeddedSceneObjects }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    [Serializable]
    public partial struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public int handle => m_Handle;
        Engine.SceneData Data => Engine.GetScene(m_Handle);
        public string name { get => Data?.Name; set { if (Data != null) Data.Name = value; } }
        public string path => Data == null ? null : "Assets/Scenes/" + Data.Name + ".unity";
        public int buildIndex => Data?.BuildIndex ?? -1;
        public bool isLoaded => Data?.IsLoaded ?? false;
        public bool IsValid() => Data != null;
        public int rootCount => Data?.Objects.Count(g => g.transform.parent == null) ?? 0;
        public GameObject[] GetRootGameObjects() => Data?.Objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray() ?? new GameObject[0];
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene o) => m_Handle == o.m_Handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static partial class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { Time.LevelLoaded(); sceneLoaded?.Invoke(s, m); }
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
        internal static void RaiseActiveChanged(Scene a, Scene b) => activeSceneChanged?.Invoke(a, b);
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }

        public static int sceneCount => Engine.LoadedScenes.Count;
        public static int sceneCountInBuildSettings => Engine.SceneNames.Count;
        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene?.Handle ?? 0);
        public static bool SetActiveScene(Scene s)
        {
            var d = Engine.LoadedScenes.FirstOrDefault(x => x.Handle == s.handle);
            if (d == null) return false;
            var old = GetActiveScene();
            Engine.ActiveScene = d;
            RaiseActiveChanged(old, s);
            return true;
        }
        public static Scene GetSceneAt(int i) => new Scene(Engine.LoadedScenes[i].Handle);
        public static Scene GetSceneByName(string name) => new Scene(Engine.LoadedScenes.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))?.Handle ?? 0);
        public static Scene GetSceneByBuildIndex(int i) => new Scene(Engine.LoadedScenes.FirstOrDefault(s => s.BuildIndex == i)?.Handle ?? 0);
        public static Scene CreateScene(string name) => new Scene(Engine.CreateScene(name, -1).Handle);
        public static void MoveGameObjectToScene(GameObject go, Scene s) => Engine.MoveToScene(go, s);

        /// <summary>
        /// Every load overload passes its name, build index and mode straight to
        /// Engine.RequestLoad, which builds the scene from the code registered under that name and
        /// not from a scene asset.
        /// </summary>
        public static void LoadScene(string name) => Engine.RequestLoad(name, -1, LoadSceneMode.Single, false);
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.RequestLoad(name, -1, mode, false);
        public static void LoadScene(int index) => Engine.RequestLoad(null, index, LoadSceneMode.Single, false);
        public static void LoadScene(int index, LoadSceneMode mode) => Engine.RequestLoad(null, index, mode, false);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.RequestLoad(name, -1, LoadSceneMode.Single, true);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => Engine.RequestLoad(name, -1, mode, true);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneParameters p) => Engine.RequestLoad(name, -1, p.loadSceneMode, true);
        public static AsyncOperation LoadSceneAsync(int index) => Engine.RequestLoad(null, index, LoadSceneMode.Single, true);
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) => Engine.RequestLoad(null, index, mode, true);
        public static AsyncOperation UnloadSceneAsync(Scene s) { var d = Engine.LoadedScenes.FirstOrDefault(x => x.Handle == s.handle); return d == null ? null : Engine.RequestUnload(d); }
        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
        public static AsyncOperation UnloadSceneAsync(int index) => UnloadSceneAsync(GetSceneByBuildIndex(index));
        /// <summary>
        /// The options argument is ignored here and the call is the same as UnloadSceneAsync(s). In
        /// Unity, UnloadAllEmbeddedSceneObjects also unloads the objects embedded in the scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene s, UnloadSceneOptions o) => UnloadSceneAsync(s);
    }

    public static class SceneUtility
    {
        /// <summary>
        /// Only the file name without its extension is compared, case-insensitively, with the
        /// registered names, so any folder matches. A path such as "Other/Level1.scene" gives the
        /// index of "Level1". Unity matches the scene's full path in the build settings.
        /// </summary>
        public static int GetBuildIndexByScenePath(string path)
        {
            var n = System.IO.Path.GetFileNameWithoutExtension(path);
            for (int i = 0; i < Engine.SceneNames.Count; i++) if (string.Equals(Engine.SceneNames[i], n, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
        /// <summary>
        /// The path is built from a fixed "Assets/Scenes/" folder and the registered name, as in
        /// Scene.path, and not read from build settings as Unity does.
        /// </summary>
        public static string GetScenePathByBuildIndex(int i) => i >= 0 && i < Engine.SceneNames.Count ? "Assets/Scenes/" + Engine.SceneNames[i] + ".unity" : "";
    }
}

using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// A serializable reference to a scene, kept by its name.
    /// </summary>
    [System.Serializable]
    public class SceneField
    {
        [SerializeField] private string sceneName = "";

        public string SceneName => sceneName;

        public bool IsValid() => !string.IsNullOrEmpty(sceneName);

        public static implicit operator string(SceneField sceneField) => sceneField?.sceneName;

        public static bool operator ==(SceneField a, SceneField b) => (string)a == (string)b;

        public static bool operator !=(SceneField a, SceneField b) => !(a == b);
    }
}

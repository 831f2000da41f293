// Stand-in for UnityEngine's core services: Debug, Time, Application, PlayerPrefs, Resources, the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Debug
    {
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }
        public static void Log(object message) => Engine.Log(LogType.Log, Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => Engine.Log(LogType.Warning, Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogError(object message) => Engine.Log(LogType.Error, Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogException(Exception e) => Engine.Log(LogType.Exception, e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void LogAssertion(object message) => Engine.Log(LogType.Assert, Text(message));
        public static void Assert(bool condition) { if (!condition) LogAssertion("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogAssertion(message); }
        public static void Break() { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d = 0, bool depth = true) { }
        public static void DrawRay(Vector3 a, Vector3 dir) { }
        public static void DrawRay(Vector3 a, Vector3 dir, Color c, float d = 0, bool depth = true) { }
        static string Text(object m) => m is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : m?.ToString() ?? "Null";
    }

    public static partial class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float time { get; private set; }
        /// <summary>
        /// This follows time and does not advance in fixedDeltaTime steps as Unity's fixedTime
        /// does.
        /// </summary>
        public static float fixedTime => time;
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is the game clock without time scale, not wall-clock time as in Unity, so it also
        /// carries the maximumDeltaTime cap applied in BeginFrame.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static double realtimeSinceStartupAsDouble => unscaledTime;
        public static double timeAsDouble => time;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get; internal set; }
        static float levelLoadTime;
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void BeginFrame(float realDelta)
        {
            // The cap is applied before unscaled time is advanced, so unscaledDeltaTime and
            // unscaledTime lose any longer stall too; Unity caps only the scaled deltaTime.
            realDelta = Math.Min(realDelta, maximumDeltaTime);
            unscaledDeltaTime = realDelta;
            deltaTime = realDelta * timeScale;
            unscaledTime += realDelta;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = levelLoadTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16, Android = 11, IPhonePlayer = 8, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, Unknown = 43 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static partial class Application
    {
        static string persistent, data;
        /// <summary>Set by the start to a folder of its own.</summary>
        public static string persistentDataPath { get => persistent ??= Path.Combine(Path.GetTempPath(), "unity-standin", "persistent"); set => persistent = value; }
        public static string dataPath { get => data ??= Path.Combine(Path.GetTempPath(), "unity-standin", "data"); set => data = value; }
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Program";
        public static string companyName { get; set; } = "";
        public static string identifier => "com.program.game";
        public static string unityVersion => "2022.3.0f1";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static bool CanStreamedLevelBeLoaded(string name) => Engine.SceneNames.Contains(name, StringComparer.OrdinalIgnoreCase);
        public static bool CanStreamedLevelBeLoaded(int index) => index >= 0 && index < Engine.SceneNames.Count;
        /// <summary>
        /// wantsToQuit is never invoked, so no handler can cancel the quit, unlike Unity. The exit
        /// code given to Quit(int) is ignored.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; quitting?.Invoke(); }
        public static void Quit(int code) => Quit();
        /// <summary>
        /// Only a log line is written; no URL is opened.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;
        public static event Action<bool> focusChanged;
        /// <summary>
        /// The stack trace passed to listeners is always empty here, unlike Unity, which passes the
        /// trace of the logged message.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); logMessageReceivedThreaded?.Invoke(text, "", type); }
    }

    /// <summary>Kept in a plain text file under persistentDataPath.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        internal static void Forget() => values = null;
        public static void SetInt(string key, int v) => Values[key] = "i" + v.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float v) => Values[key] = "f" + v.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string v) => Values[key] = "s" + v;
        public static int GetInt(string key, int d = 0) => Values.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : d;
        public static float GetFloat(string key, float d = 0) => Values.TryGetValue(key, out var v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : d;
        public static string GetString(string key, string d = "") => Values.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : d;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Nothing reaches the file except through this call; Unity also writes the preferences on
        /// quitting.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    /// <summary>Assets by path: the start registers a maker for each path that the game loads.</summary>
    public static partial class Resources
    {
        static readonly Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        public static void Register(string path, Func<Object> maker) { makers[path] = maker; loaded.Remove(path); }
        /// <summary>An asset that is loaded already: a maker gives its asset here before it builds what refers back to it.</summary>
        public static void Register(string path, Object asset) => loaded[path] = asset;
        internal static void Forget() => loaded.Clear();
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var o) && !Object.IsNull(o)) return o;
            if (!makers.TryGetValue(path, out var make)) return null;
            o = Engine.BuildAsset(make);
            if (o != null && string.IsNullOrEmpty(o.name)) o.name = Path.GetFileName(path);
            return loaded[path] = o;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T[] LoadAll<T>(string path) where T : Object
            => makers.Keys.Where(k => k.StartsWith(path.TrimEnd('/'), StringComparison.OrdinalIgnoreCase)).ToList().Select(k => Load(k) as T).Where(o => o != null).ToArray();
        public static Object[] LoadAll(string path) => LoadAll<Object>(path);
        /// <summary>
        /// The asset is loaded at once, before the request is returned, so the request is already
        /// done; Unity loads in the background and completes later.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.FindObjects(typeof(T), true).Concat(loaded.Values.OfType<T>()).Distinct().Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type t) => Engine.FindObjects(t, true).Concat(loaded.Values.Where(t.IsInstanceOfType)).Distinct().ToArray();
        /// <summary>
        /// No asset is unloaded; UnloadUnusedAssets below also completes at once without freeing
        /// anything.
        /// </summary>
        public static void UnloadAsset(Object o) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    public partial class ResourceRequest : AsyncOperation
    {
        public Object asset { get; }
        public ResourceRequest(Object asset) { this.asset = asset; Complete(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    /// <summary>
    /// The minimum is discarded here, unlike Unity's attribute, which keeps it in a min field.
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    public sealed class ColorUsageAttribute : PropertyAttribute { public ColorUsageAttribute(bool alpha) { } public ColorUsageAttribute(bool alpha, bool hdr) { } }
    public sealed class ContextMenuItemAttribute : PropertyAttribute { public ContextMenuItemAttribute(string name, string function) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    /// <summary>
    /// The order is discarded, so nothing can read it back as from Unity's order property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class DefaultExecutionOrder : Attribute { public DefaultExecutionOrder(int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } public AddComponentMenu(string menu, int order) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } public ContextMenu(string name, bool validate) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
    }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad, AfterAssembliesLoaded, BeforeSplashScreen, SubsystemRegistration }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }
        public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType t) { loadType = t; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Scripting
{
    public sealed class PreserveAttribute : Attribute { }
}

// Stand-in for the Unity player's own loop: object registry, MonoBehaviour messages, Invoke, coroutines,
// Instantiate/Destroy, scenes loaded by name (built by code that the start registers) and Resources assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Engine
    {
        internal class SceneData
        {
            public int Handle, BuildIndex;
            public string Name;
            public bool IsLoaded;
            public readonly List<GameObject> Objects = new List<GameObject>();
        }

        class ComponentState { public bool Awake, Enabled, Started, Destroyed; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<Component, ComponentState> states = new Dictionary<Component, ComponentState>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> buildOrder = new List<string>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Action> pendingLoads = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> deferred;
        static int assetDepth;
        static SceneData active, dontDestroy;
        static int nextHandle = 1;
        static float fixedAccumulator;

        class Invocation { public MonoBehaviour Owner; public string Method; public float Time, Repeat; }

        /// <summary>Sent before each frame's messages (input), after FixedUpdate (physics), and at each frame's end.</summary>
        public static event Action BeforeFrame, AfterFixedUpdate, AfterUpdate, AfterLateUpdate, EndOfFrame;
        /// <summary>Each Debug.Log* line, as Unity's console would show it.</summary>
        public static event Action<LogType, string> Logged;
        public static bool QuitRequested { get; internal set; }

        internal static void Log(LogType type, string text) { Logged?.Invoke(type, text); Application.RaiseLog(text, type); }

        // ---------- registry ----------
        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) { go.isAsset = true; return; }
            var scene = active ?? CreateScene("Untitled", -1);
            go.sceneValue = new Scene(scene.Handle);
            scene.Objects.Add(go);
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToList();

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in AllObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type == typeof(GameObject) || type == typeof(Object)) { yield return go; if (type == typeof(GameObject)) continue; }
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var so in ScriptableObjects) if (type.IsInstanceOfType(so) && !so.destroyed) yield return so;
        }
        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();

        internal static SceneData GetScene(int handle) => scenes.FirstOrDefault(s => s.Handle == handle) ?? (dontDestroy != null && dontDestroy.Handle == handle ? dontDestroy : null);
        internal static SceneData CreateScene(string name, int buildIndex)
        {
            var s = new SceneData { Handle = nextHandle++, Name = name, BuildIndex = buildIndex, IsLoaded = true };
            scenes.Add(s);
            if (active == null) active = s;
            return s;
        }
        internal static IReadOnlyList<SceneData> LoadedScenes => scenes;
        internal static SceneData ActiveScene { get => active; set => active = value; }

        internal static void MoveToScene(GameObject go, Scene scene)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                GetScene(t.gameObject.sceneValue.handle)?.Objects.Remove(t.gameObject);
                t.gameObject.sceneValue = scene;
                GetScene(scene.handle)?.Objects.Add(t.gameObject);
            }
        }
        internal static void MoveToDontDestroy(GameObject go)
        {
            if (go.isAsset) return;
            dontDestroy ??= new SceneData { Handle = nextHandle++, Name = "DontDestroyOnLoad", BuildIndex = -1, IsLoaded = true };
            MoveToScene(go, new Scene(dontDestroy.Handle));
        }
        internal static void MakeSceneObject(GameObject go, Scene scene)
        {
            // an asset object put under a scene object becomes part of that scene
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isAsset = false;
                t.gameObject.sceneValue = scene;
                GetScene(scene.handle)?.Objects.Add(t.gameObject);
                objects.Add(t.gameObject);
            }
        }

        /// <summary>Builds an asset (a prefab): objects made inside get no messages until instantiated.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        // ---------- messages ----------
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[(type, name)] = m;
        }

        internal static bool SendToObject(object target, string method, object value = null, bool withValue = false)
        {
            var m = FindMethod(target.GetType(), method);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, method);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        /// <summary>Sends a message (OnTriggerEnter2D, OnCollisionEnter2D, ...) to every live, active behaviour of a GameObject.</summary>
        public static void SendToGameObject(GameObject go, string method, object arg)
        {
            if (Object.IsNull(go)) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && go.activeInHierarchy) SendToObject(mb, method, arg);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.owner.isAsset) return;
            if (deferred != null) { deferred.Add(c); return; }
            if (c.owner.activeInHierarchy) Activate(c);
        }

        static ComponentState State(Component c)
        {
            if (!states.TryGetValue(c, out var s)) states[c] = s = new ComponentState();
            return s;
        }

        static void Activate(Component c)
        {
            if (c.destroyed) return;
            var s = State(c);
            if (!s.Awake)
            {
                s.Awake = true;
                if (c is MonoBehaviour mb) { behaviours.Add(mb); SendToObject(mb, "Awake"); }
                c.OnEngineAwake();
            }
            if (c.destroyed || !c.owner.activeInHierarchy) return;
            if ((!(c is Behaviour b) || b.enabled) && !s.Enabled)
            {
                s.Enabled = true;
                c.OnEngineEnable();
                if (c is MonoBehaviour mb2) SendToObject(mb2, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (!states.TryGetValue(c, out var s) || !s.Enabled) return;
            s.Enabled = false;
            c.OnEngineDisable();
            if (c is MonoBehaviour mb) SendToObject(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (deferred != null && deferred.Contains(b)) return;
            if (value) Activate(b); else Deactivate(b);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isAsset) return;
            var all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject)
                        .Where(g => !g.destroyed && g.activeInHierarchy == active).ToList();
            foreach (var g in all)
            {
                if (active) { foreach (var c in g.components.ToArray()) if (deferred == null || !deferred.Contains(c)) Activate(c); }
                else
                {
                    foreach (var c in g.components.ToArray()) Deactivate(c);
                    foreach (var co in coroutines.Where(co => co.Owner != null && co.Owner.owner == g).ToList()) co.Done = true;
                }
            }
        }

        /// <summary>Runs code with Awake/OnEnable held back until it returns, as a scene load or Instantiate does.</summary>
        public static void Deferred(Action build)
        {
            var outer = deferred;
            var mine = deferred = new List<Component>();
            try { build(); }
            finally
            {
                deferred = outer;
                foreach (var c in mine)
                    if (outer != null) outer.Add(c);
                    else if (!c.destroyed && c.owner.activeInHierarchy) Activate(c);
            }
        }

        // ---------- Instantiate / Destroy ----------
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject root = null;
            Deferred(() =>
            {
                root = CloneHierarchy(srcGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
                root.name = srcGo.name + "(Clone)";
                var t = root.transform;
                if (parent != null) t.SetParent(parent, worldStays && !position.HasValue);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            });
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelfValue;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            src.transform.CopyStateTo(go.transform);
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = go.AddComponentInternal(c.GetType());
                map[c] = copy;
                deferred.Add(copy);
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneHierarchy(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly standIn = typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (t.Assembly != standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.GetCustomAttribute<SerializeReference>() == null) continue;
                    yield return f;
                }
        }

        /// <summary>As Unity's serializer does for a new component or asset: a serialized array, list or
        /// [Serializable] class field left null gets an empty one.</summary>
        internal static void InitSerializedFields(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in CopiedFields(obj.GetType()))
            {
                var t = f.FieldType;
                var current = f.GetValue(obj);
                if (current != null && !(current is Object) && current.GetType().IsClass && current.GetType().GetCustomAttribute<SerializableAttribute>(false) != null && !(current is string) && !(current is Array))
                    InitSerializedFields(current, depth + 1);
                if (current != null || typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) continue;
                if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (t.IsClass && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && t.GetCustomAttribute<SerializableAttribute>(false) != null && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var value = Activator.CreateInstance(t);
                    f.SetValue(obj, value);
                    InitSerializedFields(value, depth + 1);
                }
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            // A delegate field is handed to the clone as the same delegate. Unity does not
            // serialize delegates, so an instantiated copy there keeps whatever its own field
            // initializer or constructor gave it.
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType || v is Delegate) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (var e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            if (type.IsSerializable || type.GetCustomAttribute<SerializableAttribute>() != null)
            {
                object copy;
                try { copy = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
                map[v] = copy;
                // Every instance field of a nested serializable class is copied here, private ones
                // included, whether or not they carry SerializeField. Unity copies only public or
                // SerializeField fields of such a class, so the others keep their constructor
                // values in a Unity clone.
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            // Any other reference type, such as a Dictionary or HashSet, ends up shared between
            // original and clone. Unity does not serialize these, so its clone would hold the
            // instance made by its own initializer instead.
            return v;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (t <= 0) { if (!pendingDestroy.Any(p => ReferenceEquals(p.obj, obj) && p.time <= Time.time)) pendingDestroy.Add((obj, Time.time)); }
            else pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) foreach (var c in go.components.ToArray()) Deactivate(c);
                // each OnDestroy still finds the object's other components, as in Unity
                foreach (var c in go.components.ToArray()) SendDestroy(c);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parentValue?.children.Remove(go.transform);
                objects.Remove(go);
                GetScene(go.sceneValue.handle)?.Objects.Remove(go);
                foreach (var co in coroutines.Where(co => co.Owner != null && co.Owner.owner == go)) co.Done = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                Deactivate(c);
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject so) { SendToObject(so, "OnDisable"); SendToObject(so, "OnDestroy"); ScriptableObjects.Remove(so); }
                obj.destroyed = true;
            }
        }

        static void SendDestroy(Component c)
        {
            if (states.TryGetValue(c, out var s) && s.Awake && !s.Destroyed && c is MonoBehaviour mb) { s.Destroyed = true; SendToObject(mb, "OnDestroy"); }
        }

        static void DestroyComponent(Component c)
        {
            SendDestroy(c);
            c.OnEngineDestroy();
            c.destroyed = true;
            states.Remove(c);
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m);
                foreach (var co in coroutines.Where(co => co.Owner == m)) co.Done = true;
                invokes.RemoveAll(i => i.Owner == m);
            }
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + Math.Max(0, time), Repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.Owner == owner && (method == null || i.Method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.Owner == owner && (method == null || i.Method == method));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || inv.Time > Time.time) continue;
                if (inv.Owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.Repeat > 0) inv.Time += inv.Repeat; else invokes.Remove(inv);
                if (!SendToObject(inv.Owner, inv.Method)) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
            }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner, Routine = routine, MethodName = method };
            co.Stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.Owner == owner && which(c)).ToList()) co.Done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.Waiting)
            {
                case null: return true;
                case float until: return Time.time >= until;
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            co.Waiting = null;
            while (!co.Done && co.Stack.Count > 0)
            {
                var top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.Done = true; break; }
                if (!more) { co.Stack.Pop(); continue; }
                var y = top.Current;
                switch (y)
                {
                    case WaitForSeconds w: co.Waiting = Time.time + w.Seconds; return;
                    case WaitForEndOfFrame _: co.Waiting = "end"; return;
                    case Coroutine other: if (!other.Done) { co.Waiting = other; return; } continue;
                    case AsyncOperation op: if (!op.isDone) { co.Waiting = op; return; } continue;
                    case IEnumerator nested when !(top is CustomYieldInstruction): co.Stack.Push(nested); continue;
                    // Any other yielded value, null included, leaves the routine to the coroutine
                    // pass that runs after Update. Unity resumes a yielded WaitForFixedUpdate
                    // after a fixed step instead.
                    default:
                        if (top is CustomYieldInstruction) co.Waiting = null;
                        return;
                }
            }
            co.Done = true;
        }

        static void RunCoroutines(bool endOfFrameOnly)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.Done) continue;
                bool atEnd = co.Waiting as string == "end";
                if (atEnd != endOfFrameOnly) continue;
                if (co.Owner == null || co.Owner.destroyed) { co.Done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.Done);
        }

        // ---------- scenes ----------
        /// <summary>Registers the code that builds a scene, under the name the game loads it by.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!sceneBuilders.ContainsKey(name)) buildOrder.Add(name);
            sceneBuilders[name] = build;
        }
        public static IReadOnlyList<string> SceneNames => buildOrder;

        internal static AsyncOperation RequestLoad(string name, int index, LoadSceneMode mode, bool async)
        {
            if (name == null && index >= 0 && index < buildOrder.Count) name = buildOrder[index];
            if (name == null || !sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            // The async argument is never read, so both kinds of load finish in the pending-load
            // pass at the end of the frame. An AsyncOperation here jumps straight to done, where
            // Unity's async load spreads over later frames with rising progress.
            var op = new AsyncOperation();
            op.Finish = () => LoadNow(name, mode, op);
            pendingLoads.Add(() => { if (op.allowSceneActivation) op.Finish(); else pendingLoads.Add(WaitActivation(op)); });
            return op;
        }

        static Action WaitActivation(AsyncOperation op) => () => { if (op.allowSceneActivation) op.Finish(); else pendingLoads.Add(WaitActivation(op)); };

        /// <summary>Loads a scene at once (the start's first scene, and tests).</summary>
        public static void LoadScene(string name) { var op = RequestLoad(name, -1, LoadSceneMode.Single, false); if (op != null) RunPendingLoads(); }

        static void LoadNow(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in scenes.ToList()) UnloadNow(s);
            }
            var scene = CreateScene(buildOrder.First(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)), buildOrder.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)));
            var previous = active;
            active = scene;
            Deferred(() => sceneBuilders[name]());
            if (mode == LoadSceneMode.Additive && previous != null && scenes.Contains(previous)) active = previous;
            if (mode == LoadSceneMode.Single) SceneManager.RaiseActiveChanged(new Scene(previous?.Handle ?? 0), new Scene(scene.Handle));
            op.Complete();
            SceneManager.RaiseLoaded(new Scene(scene.Handle), mode);
        }

        internal static void UnloadNow(SceneData s)
        {
            foreach (var go in s.Objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            s.IsLoaded = false;
            scenes.Remove(s);
            if (active == s) active = scenes.FirstOrDefault();
            SceneManager.RaiseUnloaded(new Scene(s.Handle));
        }

        internal static AsyncOperation RequestUnload(SceneData s)
        {
            var op = new AsyncOperation();
            pendingLoads.Add(() => { UnloadNow(s); op.Complete(); });
            return op;
        }

        static void RunPendingLoads()
        {
            var loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach (var l in loads) l();
        }

        // ---------- the frame ----------
        static void EachBehaviour(string message, bool requireStarted = true)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enabled || !mb.owner.activeInHierarchy) continue;
                if (requireStarted && !(states.TryGetValue(mb, out var s) && s.Started)) continue;
                if (FindMethod(mb.GetType(), message) != null) SendToObject(mb, message);
            }
        }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enabled || !mb.owner.activeInHierarchy) continue;
                if (!states.TryGetValue(mb, out var s) || s.Started) continue;
                s.Started = true;
                SendToObject(mb, "Start");
            }
        }

        /// <summary>Runs one frame of the given real length: Start, FixedUpdate and physics, Update, Invoke,
        /// coroutines, LateUpdate, end of frame, destruction and scene loads.</summary>
        public static void Frame(float realDelta)
        {
            Time.BeginFrame(realDelta);
            BeforeFrame?.Invoke();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            int steps = 0;
            // Catch-up is limited to eight fixed steps per frame, and once the limit is hit the
            // leftover time is dropped at the next check. Unity bounds catch-up by
            // Time.maximumDeltaTime instead. For example, with a 0.02 step and a 0.5 second frame,
            // this runs 8 steps where Unity's default maximum of about a third of a second allows
            // about 16.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0 && steps++ < 8)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                EachBehaviour("FixedUpdate");
                AfterFixedUpdate?.Invoke();
                Time.inFixedTimeStep = false;
            }
            if (steps >= 8) fixedAccumulator = 0;
            RunStarts();
            EachBehaviour("Update");
            RunInvokes();
            RunCoroutines(false);
            frameContext.Run();
            AfterUpdate?.Invoke();
            EachBehaviour("LateUpdate");
            AfterLateUpdate?.Invoke();
            RunCoroutines(true);
            EndOfFrame?.Invoke();
            foreach (var p in pendingDestroy.Where(p => p.time <= Time.time).ToList())
            {
                pendingDestroy.Remove(p);
                if (!p.obj.destroyed) DestroyNow(p.obj);
            }
            RunPendingLoads();
        }

        /// <summary>Runs frames of the given length for a span of game time.</summary>
        public static void Run(float seconds, float frame = 1 / 60f)
        {
            // the frames run with the main thread's context, as Unity's do: what game code awaits goes on in a frame
            var outer = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(frameContext);
            try { for (float t = 0; t < seconds && !QuitRequested; t += frame) Frame(frame); }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(outer); }
        }

        /// <summary>Forgets every scene, object and timer: a fresh player, as at start-up.</summary>
        public static void Reset()
        {
            // an object made by another's OnDestroy (a lazily made singleton) goes too, not left behind unrun
            for (var roots = objects.Where(g => g.transform.parent == null && !g.destroyed).ToList(); roots.Count > 0;
                 roots = objects.Where(g => g.transform.parent == null && !g.destroyed).ToList())
                roots.ForEach(go => DestroyNow(go));
            objects.Clear(); behaviours.Clear(); states.Clear(); scenes.Clear(); coroutines.Clear();
            invokes.Clear(); pendingDestroy.Clear(); pendingLoads.Clear(); ScriptableObjects.Clear();
            active = null; dontDestroy = null; fixedAccumulator = 0; QuitRequested = false; frameContext = new FrameContext();
            Time.Reset();
            ResetHooks?.Invoke();
        }
        /// <summary>Each stand-in part that keeps static state clears it here.</summary>
        public static event Action ResetHooks;
    }
}

namespace UnityEngine
{
    public partial class Component
    {
        internal virtual void OnEngineAwake() { }
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineDestroy() { }
    }
    public partial class Transform
    {
        internal virtual void CopyStateTo(Transform copy) { }
    }
}

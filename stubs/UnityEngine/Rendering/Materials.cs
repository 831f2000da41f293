// Stand-in for UnityEngine.Material, Shader and MaterialPropertyBlock: named properties and keywords kept as state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly List<string> ids = new List<string>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        /// <summary>
        /// Always true here, whereas Unity reports whether the shader runs on the current hardware.
        /// </summary>
        public bool isSupported => true;
        public int renderQueue { get; set; } = 3000;
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any name gives a shader here and the same object on later calls, whereas Unity
            // returns null for a shader it cannot find.
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name) { int i = ids.IndexOf(name); if (i < 0) { ids.Add(name); i = ids.Count - 1; } return i; }
        internal static string IDToName(int id) => id >= 0 && id < ids.Count ? ids[id] : "";
        public static void EnableKeyword(string k) => globalKeywords.Add(k);
        public static void DisableKeyword(string k) => globalKeywords.Remove(k);
        public static bool IsKeywordEnabled(string k) => globalKeywords.Contains(k);
        public static void SetGlobalFloat(string name, float v) => globals[name] = v;
        public static void SetGlobalFloat(int id, float v) => globals[IDToName(id)] = v;
        public static void SetGlobalColor(string name, Color v) => globals[name] = v;
        public static void SetGlobalVector(string name, Vector4 v) => globals[name] = v;
        public static void SetGlobalTexture(string name, Texture v) => globals[name] = v;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out var v) && v is float f ? f : 0;
    }

    /// <summary>Named values of a material or a property block.</summary>
    public partial class MaterialPropertyBlock
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        public bool isEmpty => values.Count == 0;
        public void Clear() => values.Clear();
        internal void CopyFrom(MaterialPropertyBlock o) { values.Clear(); foreach (var p in o.values) values[p.Key] = p.Value; }
        internal T Get<T>(string name, T d) => values.TryGetValue(name, out var v) && v is T t ? t : d;
        public void SetFloat(string name, float v) => values[name] = v;
        public void SetFloat(int id, float v) => values[Shader.IDToName(id)] = v;
        public void SetInt(string name, int v) => values[name] = (float)v;
        public void SetInt(int id, int v) => values[Shader.IDToName(id)] = (float)v;
        public void SetColor(string name, Color v) => values[name] = v;
        public void SetColor(int id, Color v) => values[Shader.IDToName(id)] = v;
        public void SetVector(string name, Vector4 v) => values[name] = v;
        public void SetVector(int id, Vector4 v) => values[Shader.IDToName(id)] = v;
        public void SetTexture(string name, Texture v) => values[name] = v;
        public void SetTexture(int id, Texture v) => values[Shader.IDToName(id)] = v;
        public float GetFloat(string name) => Get(name, 0f);
        public float GetFloat(int id) => GetFloat(Shader.IDToName(id));
        public int GetInt(string name) => (int)Get(name, 0f);
        public Color GetColor(string name) => Get(name, default(Color));
        public Color GetColor(int id) => GetColor(Shader.IDToName(id));
        public Vector4 GetVector(string name) => Get(name, default(Vector4));
        public Texture GetTexture(string name) => Get<Texture>(name, null);
    }

    public partial class Material : Object
    {
        MaterialPropertyBlock props = new MaterialPropertyBlock();
        HashSet<string> keywords = new HashSet<string>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            props.CopyFrom(source.props);
            keywords.UnionWith(source.keywords);
        }
        Material() : this(Shader.Find("Standard")) { }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public string[] shaderKeywords { get => keywords.ToArray(); set { keywords.Clear(); if (value != null) keywords.UnionWith(value); } }
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        /// <summary>
        /// Only set values count here, plus _Color and _MainTex, whereas Unity checks the
        /// properties the shader declares.
        /// </summary>
        public bool HasProperty(string name) => props.values.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        public bool HasProperty(int id) => HasProperty(Shader.IDToName(id));
        public void CopyPropertiesFromMaterial(Material m) { props.CopyFrom(m.props); keywords.Clear(); keywords.UnionWith(m.keywords); }
        public void SetFloat(string name, float v) => props.SetFloat(name, v);
        public void SetFloat(int id, float v) => props.SetFloat(id, v);
        public void SetInt(string name, int v) => props.SetInt(name, v);
        public void SetInt(int id, int v) => props.SetInt(id, v);
        public void SetInteger(string name, int v) => props.SetInt(name, v);
        public void SetColor(string name, Color v) => props.SetColor(name, v);
        public void SetColor(int id, Color v) => props.SetColor(id, v);
        public void SetVector(string name, Vector4 v) => props.SetVector(name, v);
        public void SetVector(int id, Vector4 v) => props.SetVector(id, v);
        public void SetTexture(string name, Texture v) => props.SetTexture(name, v);
        public void SetTexture(int id, Texture v) => props.SetTexture(id, v);
        /// <summary>
        /// Unity also exposes offset and scale as the vector property name plus "_ST". Here they
        /// sit under their own keys, so GetVector on that name does not see them.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 v) => props.values[name + "_ST_offset"] = v;
        public void SetTextureScale(string name, Vector2 v) => props.values[name + "_ST_scale"] = v;
        public Vector2 GetTextureOffset(string name) => props.Get(name + "_ST_offset", Vector2.zero);
        public Vector2 GetTextureScale(string name) => props.Get(name + "_ST_scale", Vector2.one);
        public float GetFloat(string name) => props.GetFloat(name);
        public float GetFloat(int id) => props.GetFloat(id);
        public int GetInt(string name) => props.GetInt(name);
        public Color GetColor(string name) => props.Get(name, name == "_Color" ? Color.white : default(Color));
        public Color GetColor(int id) => GetColor(Shader.IDToName(id));
        public Vector4 GetVector(string name) => props.GetVector(name);
        public Texture GetTexture(string name) => props.GetTexture(name);
        public Texture GetTexture(int id) => props.GetTexture(Shader.IDToName(id));
        /// <summary>
        /// Only the main colour is blended here, whereas Unity blends all colour and float
        /// properties of the two materials.
        /// </summary>
        public void Lerp(Material a, Material b, float t) => color = Color.Lerp(a.color, b.color, t);
    }
}

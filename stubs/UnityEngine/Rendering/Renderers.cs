// Stand-in for UnityEngine's renderers: Renderer, SpriteRenderer, LineRenderer, TrailRenderer, SpriteMask,
// ParticleSystemRenderer and SortingLayer. State only: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public enum SpriteSortPoint { Center, Pivot }
    public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }
    public enum LineAlignment { View, TransformZ }

    public partial class Renderer : Component
    {
        bool enabledValue = true;
        Material[] shared = new Material[0];
        [NonSerialized] bool instanced;
        public bool enabled { get => enabledValue; set => enabledValue = value; }
        /// <summary>
        /// Visibility here means only enabled and active in the hierarchy. Unity's isVisible is
        /// true only while some camera renders the object.
        /// </summary>
        public bool isVisible => enabledValue && gameObject != null && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get => SortingLayer.NameToID(sortingLayerName); set => sortingLayerName = SortingLayer.IDToName(value); }
        public int rendererPriority { get; set; }
        public uint renderingLayerMask { get; set; } = 1;
        public bool receiveShadows { get; set; }
        public bool allowOcclusionWhenDynamic { get; set; } = true;

        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; instanced = false; } }
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = value ?? new Material[0]; instanced = false; } }
        /// <summary>As in Unity: the first use makes this renderer its own copies of the shared materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; instanced = true; } }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            if (shared.Length == 0) shared = new[] { new Material(Shader.Find("Sprites/Default")) };
            else shared = shared.Select(m => m == null ? null : new Material(m)).ToArray();
        }

        /// <summary>World box: the sprite's bounds (or a point) moved and scaled by the transform.</summary>
        public virtual Bounds bounds
        {
            get
            {
                var b = LocalBounds;
                var t = transform;
                if (t == null) return b;
                var s = t.lossyScale;
                return new Bounds(t.TransformPoint(b.center), new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)));
            }
        }
        /// <summary>
        /// The setter drops its value, so localBounds cannot be overridden here as it can in Unity.
        /// </summary>
        public Bounds localBounds { get => LocalBounds; set { } }
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        public void GetPropertyBlock(MaterialPropertyBlock block) => block.CopyFrom(propertyBlock);
        public void SetPropertyBlock(MaterialPropertyBlock block) { propertyBlock = new MaterialPropertyBlock(); if (block != null) propertyBlock.CopyFrom(block); }
        [NonSerialized] MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
        public bool HasPropertyBlock() => !propertyBlock.isEmpty;
    }

    public partial class SpriteRenderer : Renderer
    {
        Sprite spriteValue;
        Vector2 sizeValue = Vector2.one;
        public Sprite sprite { get => spriteValue; set { spriteValue = value; if (value != null) sizeValue = value.bounds.size; } }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get => sizeValue; set => sizeValue = value; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public SpriteSortPoint spriteSortPoint { get; set; }
        public float adaptiveModeThreshold { get; set; } = 0.5f;
        internal override Bounds LocalBounds
        {
            get
            {
                if (spriteValue == null) return new Bounds(Vector3.zero, Vector3.zero);
                if (drawMode != SpriteDrawMode.Simple) return new Bounds(Vector3.zero, new Vector3(sizeValue.x, sizeValue.y, 0));
                var b = spriteValue.bounds;
                var c = b.center;
                if (flipX) c.x = -c.x;
                if (flipY) c.y = -c.y;
                return new Bounds(c, b.size);
            }
        }
    }

    public partial class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
        public float alphaCutoff { get; set; } = 0.2f;
        public bool isCustomRangeActive { get; set; }
        public int frontSortingOrder { get; set; }
        public int backSortingOrder { get; set; }
        internal override Bounds LocalBounds => sprite != null ? sprite.bounds : base.LocalBounds;
    }

    public partial class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public float widthMultiplier { get; set; } = 1;
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0, 1, 1);
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineTextureMode textureMode { get; set; }
        public LineAlignment alignment { get; set; }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) { positionCount = positions.Length; Array.Copy(positions, points, positions.Length); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, points.Length); Array.Copy(points, positions, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) => positionCount = count;
    }

    public partial class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public float widthMultiplier { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public bool emitting { get; set; } = true;
        public bool autodestruct { get; set; }
        public float minVertexDistance { get; set; } = 0.1f;
        /// <summary>
        /// No trail is recorded: positionCount is always 0 and Clear does nothing. Unity records
        /// points as the object moves and Clear removes them.
        /// </summary>
        public int positionCount => 0;
        public void Clear() { }
    }

    public partial struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };
        public int id { get; private set; }
        public string name => IDToName(id);
        public int value => GetLayerValueFromID(id);
        public static SortingLayer[] layers => names.Select((n, i) => new SortingLayer { id = i }).ToArray();
        public static int NameToID(string name) { if (string.IsNullOrEmpty(name)) return 0; int i = names.IndexOf(name); if (i < 0) { names.Add(name); i = names.Count - 1; } return i; }
        public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "<unknown layer>";
        public static int GetLayerValueFromID(int id) => id;
        public static int GetLayerValueFromName(string name) => NameToID(name);
        public static bool IsValid(int id) => id >= 0 && id < names.Count;
    }
}

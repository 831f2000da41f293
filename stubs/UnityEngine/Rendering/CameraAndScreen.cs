// Stand-in for UnityEngine.Camera, Light, Screen, Resolution, QualitySettings, Cursor and Gizmos: state only,
// with Camera's screen/world conversions worked out by orthographic math over the Screen size.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum OpaqueSortMode { Default, FrontToBack, NoDistanceSort }
    public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }
    public enum LightType { Spot, Directional, Point, Area, Rectangle = 3, Disc }
    public enum LightShadows { None, Hard, Soft }
    public enum LightRenderMode { Auto, ForcePixel, ForceVertex }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public partial class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public static Camera main => cameras.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
        public static Camera current => main;
        public static Camera[] allCameras => cameras.Where(c => c.isActiveAndEnabled).ToArray();
        public static int allCamerasCount => allCameras.Length;
        internal override void OnEngineEnable() { if (!cameras.Contains(this)) cameras.Add(this); }
        internal override void OnEngineDisable() => cameras.Remove(this);
        internal override void OnEngineDestroy() => cameras.Remove(this);
        static Camera() { Engine.ResetHooks += () => cameras.Clear(); }

        float? aspectValue;
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float aspect { get => aspectValue ?? (float)pixelWidth / Math.Max(1, pixelHeight); set => aspectValue = value; }
        public void ResetAspect() => aspectValue = null;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Setting this does nothing here, whereas Unity changes the camera's viewport rect.
        /// </summary>
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); set { } }
        public int pixelWidth => targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width);
        public int pixelHeight => targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height);
        public int scaledPixelWidth => pixelWidth;
        public int scaledPixelHeight => pixelHeight;
        public DepthTextureMode depthTextureMode { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; } = true;
        public bool useOcclusionCulling { get; set; } = true;
        public int eventMask { get; set; } = -1;
        public Shader replacementShader { get; private set; }
        public int renderCount { get; private set; }
        /// <summary>
        /// Nothing is drawn; only the count of calls is kept.
        /// </summary>
        public void Render() => renderCount++;
        /// <summary>
        /// The tag is ignored here, whereas Unity uses it to choose which subshaders to replace.
        /// </summary>
        public void SetReplacementShader(Shader shader, string tag) => replacementShader = shader;
        public void ResetReplacementShader() => replacementShader = null;

        /// <summary>
        /// A perspective camera's half height is taken at a fixed distance of 10, and the camera's
        /// rotation is never used. Unity instead scales perspective conversions by the z distance
        /// and applies the camera's rotation.
        /// </summary>
        float HalfHeight => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * 10;
        Vector3 Position => transform != null ? transform.position : Vector3.zero;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight, w = h * aspect;
            var p = Position;
            return new Vector3(p.x + (v.x * 2 - 1) * w, p.y + (v.y * 2 - 1) * h, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 v)
        {
            float h = HalfHeight, w = h * aspect;
            var p = Position;
            return new Vector3((v.x - p.x) / w / 2 + 0.5f, (v.y - p.y) / h / 2 + 0.5f, v.z - p.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 v) => new Vector3((v.x - pixelRect.x) / pixelWidth, (v.y - pixelRect.y) / pixelHeight, v.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth + pixelRect.x, v.y * pixelHeight + pixelRect.y, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 v) => ViewportToWorldPoint(ScreenToViewportPoint(v));
        public Vector3 WorldToScreenPoint(Vector3 v) => ViewportToScreenPoint(WorldToViewportPoint(v));
    }

    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
        public float innerSpotAngle { get; set; } = 21.8f;
        public float bounceIntensity { get; set; } = 1;
        public float colorTemperature { get; set; } = 6570;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1;
        public int cullingMask { get; set; } = -1;
        public LightRenderMode renderMode { get; set; }
        public Texture cookie { get; set; }
        public Flare flare { get; set; }
    }

    public partial class Flare : Object { }

    public partial struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public RefreshRate refreshRateRatio { get => new RefreshRate { numerator = (uint)refreshRate, denominator = 1 }; set => refreshRate = (int)Math.Round(value.value); }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public partial struct RefreshRate
    {
        public uint numerator, denominator;
        public double value => denominator == 0 ? 0 : (double)numerator / denominator;
    }

    /// <summary>The window: 1920x1080 unless the game sets another size.</summary>
    public static partial class Screen
    {
        static Screen() { Engine.ResetHooks += Reset; }
        static void Reset() { width = 1920; height = 1080; fullScreenMode = FullScreenMode.FullScreenWindow; }
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// A fixed value here, whereas Unity reports the display's real DPI.
        /// </summary>
        public static float dpi => 96;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static bool fullScreen { get => fullScreenMode != FullScreenMode.Windowed; set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        /// <summary>
        /// The refresh rate is always 60 here, not the display's rate.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// A fixed list here, whereas Unity lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { (1280, 720), (1366, 768), (1600, 900), (1920, 1080) }
            .Select(r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 }).ToArray();
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// Always the whole screen here, whereas Unity leaves out notches and rounded corners on
        /// devices that have them.
        /// </summary>
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static void SetResolution(int w, int h, bool fullscreen) => SetResolution(w, h, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) => SetResolution(w, h, fullscreen);
        /// <summary>
        /// The size changes at once and the refresh rate is ignored, whereas Unity applies a
        /// resolution change when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, FullScreenMode mode, int preferredRefreshRate = 0) { width = w; height = h; fullScreenMode = mode; }
    }

    public static partial class QualitySettings
    {
        static int level = 3;
        /// <summary>
        /// Fixed names here, whereas Unity reads the levels set in the project's quality settings.
        /// </summary>
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static float shadowDistance { get; set; } = 150;
        public static float lodBias { get; set; } = 1;
        public static int masterTextureLimit { get; set; }
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Math.Clamp(index, 0, names.Length - 1);
        public static void IncreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level + 1);
        public static void DecreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level - 1);
    }

    public static partial class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static Texture2D texture { get; private set; }
        /// <summary>
        /// The hotspot and mode are ignored; only the texture is kept.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => Cursor.texture = texture;
    }

    /// <summary>Editor drawing aids: nothing is drawn, the colour and matrix are kept.</summary>
    public static partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
    }
}

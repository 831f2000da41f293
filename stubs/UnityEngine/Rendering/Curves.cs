// Stand-in for UnityEngine.Gradient, AnimationCurve/Keyframe, ColorUtility and Font: evaluated and parsed for real.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum GradientMode { Blend, Fixed, PerceptualBlend }

    [Serializable]
    public partial struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public partial struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public partial class Gradient
    {
        GradientColorKey[] colors = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        GradientAlphaKey[] alphas = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public GradientMode mode { get; set; }
        public GradientColorKey[] colorKeys { get => colors; set => colors = value.OrderBy(k => k.time).ToArray(); }
        public GradientAlphaKey[] alphaKeys { get => alphas; set => alphas = value.OrderBy(k => k.time).ToArray(); }
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

        public Color Evaluate(float time)
        {
            var c = Sample(colors.Select(k => (k.time, k.color)).ToArray(), time, Color.white);
            c.a = Sample(alphas.Select(k => (k.time, new Color(0, 0, 0, k.alpha))).ToArray(), time, Color.white).a;
            return c;
        }

        Color Sample((float time, Color value)[] keys, float t, Color d)
        {
            if (keys.Length == 0) return d;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    if (mode == GradientMode.Fixed) return keys[i].value;
                    float span = keys[i].time - keys[i - 1].time;
                    // PerceptualBlend also reaches this line, so it blends linearly like Blend,
                    // whereas Unity blends that mode in a perceptual colour space.
                    return Color.LerpUnclamped(keys[i - 1].value, keys[i].value, span <= 0 ? 1 : (t - keys[i - 1].time) / span);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public partial struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>Evaluated by linear interpolation between keys (tangents are kept, not used).</summary>
    [Serializable]
    public partial class AnimationCurve
    {
        Keyframe[] keyframes;
        public AnimationCurve(params Keyframe[] keys) { keyframes = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        public AnimationCurve() : this(new Keyframe[0]) { }
        public Keyframe[] keys { get => (Keyframe[])keyframes.Clone(); set => keyframes = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        public int length => keyframes.Length;
        public Keyframe this[int index] => keyframes[index];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            if (keyframes.Any(k => k.time == key.time)) return -1;
            keyframes = keyframes.Append(key).OrderBy(k => k.time).ToArray();
            return Array.IndexOf(keyframes, key);
        }
        public int MoveKey(int index, Keyframe key) { RemoveKey(index); return AddKey(key); }
        public void RemoveKey(int index) => keyframes = keyframes.Where((k, i) => i != index).ToArray();

        public float Evaluate(float time)
        {
            if (keyframes.Length == 0) return 0;
            float first = keyframes[0].time, last = keyframes[keyframes.Length - 1].time, span = last - first;
            if (span > 0 && time > last && (postWrapMode == WrapMode.Loop || postWrapMode == WrapMode.PingPong))
                time = Wrap(time, first, span, postWrapMode);
            else if (span > 0 && time < first && (preWrapMode == WrapMode.Loop || preWrapMode == WrapMode.PingPong))
                time = Wrap(time, first, span, preWrapMode);
            if (time <= first) return keyframes[0].value;
            for (int i = 1; i < keyframes.Length; i++)
                if (time <= keyframes[i].time)
                {
                    var a = keyframes[i - 1]; var b = keyframes[i];
                    float d = b.time - a.time;
                    return d <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / d;
                }
            return keyframes[keyframes.Length - 1].value;
        }

        static float Wrap(float t, float first, float span, WrapMode mode)
            => mode == WrapMode.Loop ? first + Mathf.Repeat(t - first, span) : first + Mathf.PingPong(t - first, span);

        /// <summary>
        /// Both keys get zero tangents here, whereas Unity sets them to the line's slope.
        /// </summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        /// <summary>
        /// This gives the same straight line as Linear here, whereas Unity's flat tangents give an
        /// eased curve.
        /// </summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
    }

    public static partial class ColorUtility
    {
        static readonly (string name, Color color)[] named =
        {
            ("red", Color.red), ("cyan", Color.cyan), ("blue", Color.blue), ("darkblue", new Color(0, 0, 0.627f)), ("lightblue", new Color(0.678f, 0.847f, 0.902f)),
            ("purple", new Color(0.502f, 0, 0.502f)), ("yellow", new Color(1, 1, 0)), ("lime", new Color(0, 1, 0)), ("fuchsia", Color.magenta), ("magenta", Color.magenta),
            ("white", Color.white), ("silver", new Color(0.753f, 0.753f, 0.753f)), ("grey", new Color(0.502f, 0.502f, 0.502f)), ("gray", new Color(0.502f, 0.502f, 0.502f)),
            ("black", Color.black), ("orange", new Color(1, 0.647f, 0)), ("brown", new Color(0.647f, 0.165f, 0.165f)), ("maroon", new Color(0.502f, 0, 0)),
            ("green", new Color(0, 0.502f, 0)), ("olive", new Color(0.502f, 0.502f, 0)), ("navy", new Color(0, 0, 0.502f)), ("teal", new Color(0, 0.502f, 0.502f)),
            ("aqua", Color.cyan), ("clear", Color.clear),
        };

        /// <summary>Reads #RGB, #RGBA, #RRGGBB, #RRGGBBAA and the colour names Unity knows.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.black;
            if (string.IsNullOrEmpty(htmlString)) return false;
            if (htmlString[0] != '#')
            {
                foreach (var n in named) if (string.Equals(n.name, htmlString, StringComparison.OrdinalIgnoreCase)) { color = n.color; return true; }
                return false;
            }
            string hex = htmlString.Substring(1);
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _)) return false;
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(ch => new string(ch, 2)));
            if (hex.Length != 6 && hex.Length != 8) return false;
            byte B(int i) => byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            color = new Color32(B(0), B(2), B(4), hex.Length == 8 ? B(6) : (byte)255);
            return true;
        }

        public static string ToHtmlStringRGB(Color color) { Color32 c = color; return $"{c.r:X2}{c.g:X2}{c.b:X2}"; }
        public static string ToHtmlStringRGBA(Color color) { Color32 c = color; return $"{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}"; }
    }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 16;
        /// <summary>
        /// Always true here, whereas Unity gives false for fonts imported with fixed glyphs.
        /// </summary>
        public bool dynamic => true;
        public string[] fontNames { get; set; } = new string[0];
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };
        /// <summary>
        /// Always empty here, whereas Unity lists the fonts installed on the system.
        /// </summary>
        public static string[] GetOSInstalledFontNames() => new string[0];
    }
}

// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, TextEditor, GUIUtility):
// nothing is drawn or clicked, so the calls return plain answers; the clipboard is a string kept by the process.
using System;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    [Serializable]
    public partial class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public partial class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";
        /// <summary>
        /// A new instance is returned on each read here, while Unity's GUIContent.none is a single
        /// shared instance.
        /// </summary>
        public static GUIContent none => new GUIContent();
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(string text, Texture image) : this(text) { this.image = image; }
        public GUIContent(string text, string tooltip) : this(text) { this.tooltip = tooltip ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
    }

    [Serializable]
    public partial class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    [Serializable]
    public partial class GUIStyle
    {
        public string name = "";
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public bool richText, wordWrap, stretchWidth = true, stretchHeight;
        public TextAnchor alignment;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
        public GUIStyle() { }
        /// <summary>
        /// The four GUIStyleState objects and the three RectOffset objects are shared with the
        /// source, so changing copy.normal.textColor also changes the source, whereas Unity's copy
        /// constructor makes an independent style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; richText = other.richText; wordWrap = other.wordWrap;
            stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight; alignment = other.alignment; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            normal = other.normal; hover = other.hover; active = other.active; focused = other.focused; padding = other.padding; margin = other.margin; border = other.border;
        }
        public static GUIStyle none => new GUIStyle();
        /// <summary>
        /// Each conversion gives a new, empty style that only carries the name, while Unity looks
        /// the name up in the current GUI.skin and uses the style stored there.
        /// </summary>
        public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
        /// <summary>
        /// The size comes from a rough rule, not from font metrics or padding: half the font size
        /// per character, with a minimum font size of 12, and a height of 1.2 times that size;
        /// "abc" at fontSize 0 gives 3 × 12 × 0.5 = 18 wide and 14.4 high, while Unity measures the
        /// actual glyphs and adds the style's padding.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) => new Vector2((content?.text?.Length ?? 0) * Math.Max(fontSize, 12) * .5f, Math.Max(fontSize, 12) * 1.2f);
    }

    public partial class GUISkin : ScriptableObject
    {
        public Font font;
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(), textArea = new GUIStyle(), toggle = new GUIStyle(), window = new GUIStyle();
    }

    public sealed partial class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly object value;
        internal GUILayoutOption(string kind, object value) { this.kind = kind; this.value = value; }
    }

    public static partial class GUIUtility
    {
        /// <summary>The clipboard: kept in the process, never the system's.</summary>
        public static string systemCopyBuffer { get; set; } = "";
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
    }

    public static partial class GUI
    {
        static GUISkin skinValue;
        public static GUISkin skin { get => skinValue ??= ScriptableObject.CreateInstance<GUISkin>(); set => skinValue = value; }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static void Label(Rect position, string text, GUIStyle style = null) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style = null) { }
        public static void Box(Rect position, string text, GUIStyle style = null) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text, GUIStyle style = null) => false;
        public static bool Button(Rect position, GUIContent content, GUIStyle style = null) => false;
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style = null) => value;
        public static string TextField(Rect position, string text, GUIStyle style = null) => text;
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style = null) => text;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
    }

    public static partial class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static string TextArea(string text, params GUILayoutOption[] options) => text;
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption("MinWidth", minWidth);
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption("MaxWidth", maxWidth);
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption("MinHeight", minHeight);
        public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption("MaxHeight", maxHeight);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand);
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption("ExpandHeight", expand);
    }

    /// <summary>The text of a field with a selection, copying to and pasting from GUIUtility.systemCopyBuffer.</summary>
    public partial class TextEditor
    {
        public GUIContent content = new GUIContent();
        public int cursorIndex, selectIndex;
        public string text { get => content.text; set { content.text = value ?? ""; cursorIndex = selectIndex = Math.Min(cursorIndex, content.text.Length); } }
        public bool hasSelection => cursorIndex != selectIndex;
        public string SelectedText => hasSelection ? text.Substring(Math.Min(cursorIndex, selectIndex), Math.Abs(cursorIndex - selectIndex)) : "";
        public void SelectAll() { selectIndex = 0; cursorIndex = text.Length; }
        public void SelectNone() => selectIndex = cursorIndex;
        public void Copy() { if (hasSelection) GUIUtility.systemCopyBuffer = SelectedText; }
        public bool Cut() { if (!hasSelection) return false; Copy(); return DeleteSelection(); }
        public bool Paste()
        {
            string pasted = GUIUtility.systemCopyBuffer ?? "";
            if (pasted.Length == 0) return false;
            ReplaceSelection(pasted);
            return true;
        }
        public bool DeleteSelection()
        {
            if (!hasSelection) return false;
            int start = Math.Min(cursorIndex, selectIndex);
            content.text = text.Remove(start, Math.Abs(cursorIndex - selectIndex));
            cursorIndex = selectIndex = start;
            return true;
        }
        public void ReplaceSelection(string replace)
        {
            DeleteSelection();
            content.text = text.Insert(cursorIndex, replace);
            cursorIndex = selectIndex = cursorIndex + replace.Length;
        }
    }
}

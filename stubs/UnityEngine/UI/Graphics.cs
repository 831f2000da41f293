// Stand-in for UnityEngine.UI's graphics and layout: Canvas, CanvasGroup, Graphic, Image, RawImage, Text, layout
// components. Nothing is drawn: each keeps its state, and Text raises UnityStandIn.UIText.Changed. Before drawing
// (after LateUpdate), each root canvas that is not in the world fills the screen (in pixels, as the pointer's
// position is), and the layout groups place their children.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1;
        public float planeDistance { get; set; } = 100;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { var c = this; for (var t = transform.parent; t != null; t = t.parent) { var p = t.GetComponent<Canvas>(); if (p != null) c = p; } return c; } }
        public static void ForceUpdateCanvases() => CanvasUpdate.Run();

        internal override void OnEngineEnable() { CanvasUpdate.Canvases.Add(this); FitScreen(); }
        internal override void OnEngineDisable() => CanvasUpdate.Canvases.Remove(this);

        internal void FitScreen()
        {
            if (renderMode == RenderMode.WorldSpace || !isRootCanvas || !(transform is RectTransform rect)) return;
            // Uses the screen's pixel size and ignores scaleFactor, and treats a camera-space
            // canvas like an overlay. Unity divides the screen size by the canvas scale factor and
            // places a camera-space canvas in front of its camera.
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, rect.position.z);
        }
    }

    /// <summary>Unity's canvas update before drawing: root canvases fit the screen, then the layout groups place their
    /// children, outer groups before inner ones (an inner group's size comes from its parent's layout).</summary>
    static class CanvasUpdate
    {
        internal static readonly List<Canvas> Canvases = new List<Canvas>();
        internal static readonly List<UI.LayoutGroup> Groups = new List<UI.LayoutGroup>();
        static CanvasUpdate()
        {
            Engine.AfterLateUpdate += Run;
            Engine.ResetHooks += () => { Canvases.Clear(); Groups.Clear(); };
        }

        internal static void Run()
        {
            foreach (var canvas in Canvases.ToList()) canvas.FitScreen();
            foreach (var group in Groups.OrderBy(g => g.GetComponentsInParent<Transform>(true).Length).ToList()) group.SetChildren();
        }
    }

    public sealed partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    public partial class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        /// <summary>
        /// These settings are only stored in this stub and never change Canvas.scaleFactor. Unity's
        /// scaler sets the canvas scale factor from them.
        /// </summary>
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1;
    }

    public partial class GraphicRaycaster : BaseRaycaster { }

    [RequireComponent(typeof(RectTransform))]
    public abstract partial class Graphic : UIBehaviour
    {
        [SerializeField] Color colorValue = Color.white;
        [SerializeField] bool raycastTargetValue = true;
        public virtual Color color { get => colorValue; set => colorValue = value; }
        public virtual bool raycastTarget { get => raycastTargetValue; set => raycastTargetValue = value; }
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        /// <summary>
        /// The dirty marks and SetNativeSize do nothing in this stub. Unity queues the graphic for
        /// a layout or mesh rebuild, and SetNativeSize resizes it to its sprite or texture. Layout
        /// here is redone only by CanvasUpdate.Run.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetNativeSize() { }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        [SerializeField] Sprite spriteValue;
        [SerializeField] float fillAmountValue = 1;
        public Sprite sprite { get => spriteValue; set => spriteValue = value; }
        public Sprite overrideSprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public bool fillCenter { get; set; } = true;
        public float fillAmount { get => fillAmountValue; set => fillAmountValue = Mathf.Clamp01(value); }
        public bool preserveAspect { get; set; }
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] string textValue = "";
        [NonSerialized] bool shown;
        public virtual string text
        {
            get => textValue;
            set
            {
                value ??= "";
                if (value == textValue) return;
                textValue = value;
                if (shown) UIText.Raise(this, value);
            }
        }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public float lineSpacing { get; set; } = 1;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        internal override void OnEngineEnable() { shown = true; if (textValue.Length > 0) UIText.Raise(this, textValue); }
        internal override void OnEngineDisable() => shown = false;
    }

    public partial class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public partial class RectMask2D : UIBehaviour { }

    public partial class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, .5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
        public bool useGraphicAlpha { get; set; } = true;
    }

    public partial class Outline : Shadow { }

    public partial class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
        public int layoutPriority { get; set; } = 1;
    }

    public abstract partial class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        protected RectTransform rectTransform => transform as RectTransform;

        internal override void OnEngineEnable() => CanvasUpdate.Groups.Add(this);
        internal override void OnEngineDisable() => CanvasUpdate.Groups.Remove(this);

        /// <summary>Places the children: positions, and sizes where the group controls them.</summary>
        internal abstract void SetChildren();

        /// <summary>The active children with a RectTransform that no LayoutElement takes out of the layout.</summary>
        protected List<RectTransform> Children()
        {
            var list = new List<RectTransform>();
            foreach (Transform t in transform)
                if (t is RectTransform r && t.gameObject.activeInHierarchy && !(t.GetComponent<LayoutElement>() is LayoutElement e && e.isActiveAndEnabled && e.ignoreLayout)) list.Add(r);
            return list;
        }

        /// <summary>Where a block of the given size starts on an axis (0 x, 1 y, from the top), inside the padding by the alignment.</summary>
        protected float StartOffset(int axis, float block)
        {
            float space = rectTransform.rect.size[axis] - (axis == 0 ? padding.horizontal : padding.vertical);
            float alignment = axis == 0 ? (int)childAlignment % 3 * .5f : (int)childAlignment / 3 * .5f;
            return (axis == 0 ? padding.left : padding.top) + (space - block) * alignment;
        }

        /// <summary>Anchors a child to the group's top-left corner and places it on an axis at pos (from the top on y), with
        /// the given size.</summary>
        protected static void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            child.anchorMin = child.anchorMax = Vector2.up;
            var sizeDelta = child.sizeDelta;
            sizeDelta[axis] = size;
            child.sizeDelta = sizeDelta;
            var at = child.anchoredPosition;
            at[axis] = axis == 0 ? pos + size * child.pivot.x : -pos - size * (1 - child.pivot.y);
            child.anchoredPosition = at;
        }
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;

        /// <summary>A child's minimum, preferred and flexible size on an axis: from its LayoutElement where the group
        /// controls the size (nothing here measures texts or sprites), else its own size.</summary>
        (float min, float preferred, float flexible) Sizes(RectTransform child, int axis, bool control, bool expand)
        {
            float min, preferred, flexible = 0;
            if (control)
            {
                var e = child.GetComponent<LayoutElement>();
                bool use = e != null && e.isActiveAndEnabled;
                min = use ? Mathf.Max(0, axis == 0 ? e.minWidth : e.minHeight) : 0;
                preferred = Mathf.Max(min, use ? (axis == 0 ? e.preferredWidth : e.preferredHeight) : 0);
                flexible = use ? Mathf.Max(0, axis == 0 ? e.flexibleWidth : e.flexibleHeight) : 0;
            }
            else min = preferred = child.sizeDelta[axis];
            if (expand) flexible = Mathf.Max(flexible, 1);
            return (min, preferred, flexible);
        }

        /// <summary>Lays the children out one after another along an axis (0 for a horizontal group, 1 for a vertical one)
        /// and each across the other, as Unity's groups do.</summary>
        protected void SetChildrenAlongAxis(int axis, bool vertical)
        {
            var children = Children();
            float size = rectTransform.rect.size[axis];
            float inner = size - (axis == 0 ? padding.horizontal : padding.vertical);
            bool control = axis == 0 ? childControlWidth : childControlHeight;
            bool expand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
            float alignment = axis == 0 ? (int)childAlignment % 3 * .5f : (int)childAlignment / 3 * .5f;
            var sizes = children.Select(c => Sizes(c, axis, control, expand)).ToList();
            if (vertical != (axis == 1))
            {
                for (int i = 0; i < children.Count; i++)
                {
                    var (min, preferred, flexible) = sizes[i];
                    float s = Mathf.Clamp(inner, min, flexible > 0 ? size : preferred);
                    float start = StartOffset(axis, s);
                    if (control) SetChildAlongAxis(children[i], axis, start, s);
                    else SetChildAlongAxis(children[i], axis, start + (s - children[i].sizeDelta[axis]) * alignment, children[i].sizeDelta[axis]);
                }
                return;
            }
            float gaps = spacing * Mathf.Max(0, children.Count - 1);
            float totalMin = sizes.Sum(x => x.min) + gaps, totalPreferred = sizes.Sum(x => x.preferred) + gaps, totalFlexible = sizes.Sum(x => x.flexible);
            float pos = axis == 0 ? padding.left : padding.top;
            if (totalFlexible == 0 && totalPreferred < inner) pos = StartOffset(axis, totalPreferred);
            float lerp = totalMin != totalPreferred ? Mathf.Clamp01((inner - totalMin) / (totalPreferred - totalMin)) : 0;
            float perFlexible = inner > totalPreferred && totalFlexible > 0 ? (inner - totalPreferred) / totalFlexible : 0;
            for (int i = 0; i < children.Count; i++)
            {
                var (min, preferred, flexible) = sizes[i];
                float s = Mathf.Lerp(min, preferred, lerp) + flexible * perFlexible;
                if (control) SetChildAlongAxis(children[i], axis, pos, s);
                else SetChildAlongAxis(children[i], axis, pos + (s - children[i].sizeDelta[axis]) * alignment, children[i].sizeDelta[axis]);
                pos += s + spacing;
            }
        }
    }

    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override void SetChildren() { SetChildrenAlongAxis(0, false); SetChildrenAlongAxis(1, false); }
    }

    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override void SetChildren() { SetChildrenAlongAxis(0, true); SetChildrenAlongAxis(1, true); }
    }

    /// <summary>A grid of equal cells filled row by row from the upper left, as many to a row as the width holds.</summary>
    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }

        internal override void SetChildren()
        {
            var children = Children();
            var size = rectTransform.rect.size;
            int columns = Mathf.Max(1, Mathf.FloorToInt((size.x - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
            int rows = Mathf.Max(1, Mathf.FloorToInt((size.y - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
            int shownColumns = Mathf.Clamp(columns, 1, Mathf.Max(1, children.Count));
            int shownRows = Mathf.Clamp(rows, 1, Mathf.Max(1, Mathf.CeilToInt(children.Count / (float)columns)));
            float x0 = StartOffset(0, shownColumns * cellSize.x + (shownColumns - 1) * spacing.x);
            float y0 = StartOffset(1, shownRows * cellSize.y + (shownRows - 1) * spacing.y);
            for (int i = 0; i < children.Count; i++)
            {
                SetChildAlongAxis(children[i], 0, x0 + (cellSize.x + spacing.x) * (i % columns), cellSize.x);
                SetChildAlongAxis(children[i], 1, y0 + (cellSize.y + spacing.y) * (i / columns), cellSize.y);
            }
        }
    }

    public partial class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        /// <summary>
        /// The fit modes are only stored in this stub, and nothing resizes the rect. Unity's fitter
        /// sets the rect's size to its layout's minimum or preferred size.
        /// </summary>
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public static partial class LayoutRebuilder
    {
        /// <summary>
        /// Both do nothing in this stub. Unity rebuilds the layout under the rect at once, or marks
        /// it for the next rebuild. Here groups are placed only when CanvasUpdate.Run runs.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

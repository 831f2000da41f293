// Stand-in for UnityEngine.RectTransform: a Transform with a rectangle laid out against its parent's rectangle.
using System;
using UnityStandIn;

namespace UnityEngine
{
    public sealed partial class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 anchorMinValue = new Vector2(.5f, .5f), anchorMaxValue = new Vector2(.5f, .5f), pivotValue = new Vector2(.5f, .5f);
        Vector2 sizeDeltaValue = new Vector2(100, 100);

        RectTransform ParentRect => parentValue as RectTransform;
        Vector2 ParentSize => ParentRect != null ? ParentRect.rect.size : Vector2.zero;
        // where anchoredPosition (0,0) lies in the parent's local space
        Vector2 AnchorReference
        {
            get
            {
                var p = ParentRect;
                if (p == null) return Vector2.zero;
                var r = p.rect;
                var a = anchorMinValue + Vector2.Scale(anchorMaxValue - anchorMinValue, pivotValue);
                return r.min + Vector2.Scale(r.size, a);
            }
        }

        public Rect rect
        {
            get
            {
                var size = sizeDeltaValue + Vector2.Scale(ParentSize, anchorMaxValue - anchorMinValue);
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }
        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }
        public Vector2 sizeDelta { get => sizeDeltaValue; set => sizeDeltaValue = value; }
        public Vector2 anchorMin { get => anchorMinValue; set { var a = anchoredPosition; anchorMinValue = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get => anchorMaxValue; set { var a = anchoredPosition; anchorMaxValue = value; anchoredPosition = a; } }
        public Vector2 pivot { get => pivotValue; set { var a = anchoredPosition; pivotValue = value; anchoredPosition = a; } }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDeltaValue, pivotValue);
            set
            {
                var d = value - offsetMin;
                sizeDeltaValue -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivotValue);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDeltaValue, Vector2.one - pivotValue);
            set
            {
                var d = value - offsetMax;
                sizeDeltaValue += d;
                anchoredPosition += Vector2.Scale(d, pivotValue);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var s = sizeDeltaValue;
            s[i] = size - ParentSize[i] * (anchorMaxValue[i] - anchorMinValue[i]);
            sizeDeltaValue = s;
        }

        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }

        /// <summary>
        /// Empty in this stub because rect and anchoredPosition are computed from the stored values
        /// on each read. Unity uses this call to bring stale rect data up to date.
        /// </summary>
        public void ForceUpdateRectTransforms() { }

        internal override void CopyStateTo(Transform copy)
        {
            var to = (RectTransform)copy.gameObject.ReplaceTransform(typeof(RectTransform));
            to.anchorMinValue = anchorMinValue; to.anchorMaxValue = anchorMaxValue;
            to.pivotValue = pivotValue; to.sizeDeltaValue = sizeDeltaValue;
        }
    }

    public sealed partial class GameObject
    {
        /// <summary>Puts a Transform of another kind (a RectTransform) in place of the object's own, keeping its place, coordinates and children.</summary>
        internal Transform ReplaceTransform(Type type)
        {
            var old = transformValue;
            var made = (Transform)Activator.CreateInstance(type, true);
            made.owner = this;
            components[components.IndexOf(old)] = made;
            made.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = made;
            foreach (var child in old.children) { child.parentValue = made; made.children.Add(child); }
            old.children.Clear();
            made.localPosition = old.localPosition;
            made.localRotation = old.localRotation;
            made.localScale = old.localScale;
            old.destroyed = true;
            transformValue = made;
            return made;
        }
    }
}

// Stand-in for UnityEngine's 2D colliders (Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D,
// EdgeCollider2D, CapsuleCollider2D), PhysicsMaterial2D and Collision2D. Shapes are kept as their
// axis-aligned bounds, from the transform's position, rotation and lossy scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public bool usedByEffector { get; set; }
        public bool usedByComposite { get; set; }
        public float density { get; set; } = 1;
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody => gameObject != null ? GetComponentInParent<Rigidbody2D>() : null;

        /// <summary>The shape's corner points in local space; the bounds enclose them.</summary>
        internal virtual IEnumerable<Vector2> LocalPoints() { yield return offset; }
        internal virtual float Margin => 0;

        public Bounds bounds
        {
            get
            {
                var t = transform;
                Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
                foreach (var p in LocalPoints())
                {
                    Vector2 w = t.TransformPoint(p);
                    min = Vector2.Min(min, w); max = Vector2.Max(max, w);
                }
                var s = t.lossyScale;
                float m = Margin * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                var b = new Bounds();
                b.SetMinMax(new Vector3(min.x - m, min.y - m, t.position.z), new Vector3(max.x + m, max.y + m, t.position.z));
                return b;
            }
        }

        internal bool Live => !destroyed && isActiveAndEnabled;

        /// <summary>
        /// Tests the axis-aligned bounds rather than the shape, so a circle or a rotated box
        /// reports hits in the corners of its box, where Unity reports none. ClosestPoint below
        /// likewise gives a point on that box rather than on the shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point) => bounds.Contains(point);
        /// <summary>
        /// Judged from the bounds as they are when called, within the 0.01 skin, rather than from
        /// the contacts found at the last simulation step as Unity does, so a collider moved since
        /// that step counts at once.
        /// </summary>
        public bool IsTouching(Collider2D other) => Physics2D.Touching(this, other);
        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers) => Physics2D.Colliders.Any(o => (layerMask & (1 << o.gameObject.layer)) != 0 && Physics2D.Touching(this, o));
        public Vector2 ClosestPoint(Vector2 position) => bounds.ClosestPoint(position);

        internal override void OnEngineEnable() => Physics2D.Colliders.Add(this);
        internal override void OnEngineDisable() => Physics2D.Colliders.Remove(this);
        internal override void OnEngineDestroy() => Physics2D.Colliders.Remove(this);
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }
        public bool autoTiling { get; set; }
        internal override float Margin => edgeRadius;
        internal override IEnumerable<Vector2> LocalPoints()
        {
            var h = size * 0.5f;
            yield return offset + new Vector2(-h.x, -h.y); yield return offset + new Vector2(h.x, -h.y);
            yield return offset + new Vector2(h.x, h.y); yield return offset + new Vector2(-h.x, h.y);
        }
    }

    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    public partial class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public CapsuleDirection2D direction { get; set; }
        internal override IEnumerable<Vector2> LocalPoints() { var h = size * 0.5f; yield return offset - h; yield return offset + h; }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float Margin => radius;
    }

    public partial class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
        public Vector2[] points { get => paths.Count > 0 ? paths[0] : new Vector2[0]; set { if (paths.Count == 0) paths.Add(value); else paths[0] = value; } }
        public int pathCount
        {
            get => paths.Count;
            set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); }
        }
        public Vector2[] GetPath(int index) => paths[index];
        public void SetPath(int index, Vector2[] points) => paths[index] = points;
        public void SetPath(int index, List<Vector2> points) => paths[index] = points.ToArray();
        public int GetTotalPointCount() => paths.Sum(p => p.Length);
        internal override IEnumerable<Vector2> LocalPoints()
        {
            bool any = false;
            foreach (var path in paths) foreach (var p in path) { any = true; yield return offset + p; }
            if (!any) yield return offset;
        }
    }

    public partial class EdgeCollider2D : Collider2D
    {
        Vector2[] pointsValue = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        // like the engine's, the points are handed out and taken in as copies
        public Vector2[] points { get => (Vector2[])pointsValue.Clone(); set => pointsValue = (Vector2[])value.Clone(); }
        public float edgeRadius { get; set; }
        public int pointCount => pointsValue.Length;
        public int edgeCount => Mathf.Max(0, pointsValue.Length - 1);
        internal override float Margin => edgeRadius;
        internal override IEnumerable<Vector2> LocalPoints() => pointsValue.Length > 0 ? pointsValue.Select(p => offset + p) : new[] { offset };
    }

    public partial class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    /// <summary>What OnCollision*2D receives: <see cref="collider"/> is the other one, <see cref="otherCollider"/> the receiver's own.</summary>
    public partial class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public Vector2 relativeVelocity { get; internal set; }
        /// <summary>
        /// Always true in this stub, while Unity reports false for a contact that has been
        /// disabled.
        /// </summary>
        public bool enabled => true;
        internal ContactPoint2D[] contactsValue = new ContactPoint2D[0];
        public ContactPoint2D[] contacts => contactsValue;
        public int contactCount => contactsValue.Length;
        public ContactPoint2D GetContact(int index) => contactsValue[index];
        public int GetContacts(ContactPoint2D[] contacts) { int n = Mathf.Min(contacts.Length, contactsValue.Length); System.Array.Copy(contactsValue, contacts, n); return n; }
    }

    public partial struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public float separation { get; internal set; }
    }
}

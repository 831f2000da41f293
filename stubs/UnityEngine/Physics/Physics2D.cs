// Stand-in for UnityEngine.Physics2D and LayerMask: the fixed step that moves the Rigidbody2Ds (pushed out of
// what they overlap, with friction on what they rest on, which carries them when it moves) and sends
// OnTrigger*2D / OnCollision*2D, the overlap queries, and the ignore lists (pairs and the layer matrix).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;

        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();
        static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        const float Skin = 0.01f, MaxCorrection = 0.2f;
        // the boxes of the live colliders, worked out once a step: the solid ones as the bodies move (each body's
        // own as it moves), then all of them for the contacts
        static readonly Dictionary<Collider2D, Bounds> boxes = new Dictionary<Collider2D, Bounds>();
        // the solid ones by the columns of x (8 wide) that their boxes spanned as the step began, so that a body looks
        // only at those about it
        static readonly Dictionary<int, List<Collider2D>> columns = new Dictionary<int, List<Collider2D>>();
        const float Column = 8;

        static Physics2D()
        {
            Engine.AfterFixedUpdate += () => { if (autoSimulation) Simulate(Time.fixedDeltaTime); };
            Engine.ResetHooks += () =>
            {
                Colliders.Clear(); Bodies.Clear(); ignoredPairs.Clear(); contacts.Clear();
                Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
                gravity = new Vector2(0, -9.81f); queriesHitTriggers = true; autoSimulation = true;
            };
        }

        // ---------- ignore lists ----------
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (a == null || b == null) return;
            if (ignore) { ignoredPairs.Add((a, b)); ignoredPairs.Add((b, a)); }
            else { ignoredPairs.Remove((a, b)); ignoredPairs.Remove((b, a)); }
        }
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignoredPairs.Contains((a, b));
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { ignoredLayers[a, b] = ignore; ignoredLayers[b, a] = ignore; }
        public static bool GetIgnoreLayerCollision(int a, int b) => ignoredLayers[a, b];

        /// <summary>Whether two colliders may touch: live, not of one body, not ignored, and at least one with a simulated body.</summary>
        static bool CanPair(Collider2D a, Collider2D b)
        {
            if (a == b || !a.Live || !b.Live) return false;
            var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
            if (ra != null && !ra.simulated) ra = null;
            if (rb != null && !rb.simulated) rb = null;
            if (ra == null && rb == null || ra != null && ra == rb) return false;
            return !ignoredLayers[a.gameObject.layer, b.gameObject.layer] && !ignoredPairs.Contains((a, b));
        }

        static bool Near(Bounds a, Bounds b, float skin) =>
            a.min.x <= b.max.x + skin && a.max.x >= b.min.x - skin && a.min.y <= b.max.y + skin && a.max.y >= b.min.y - skin;

        internal static bool Touching(Collider2D a, Collider2D b) => b != null && CanPair(a, b) && Near(a.bounds, b.bounds, Skin);

        // ---------- the step ----------
        /// <summary>Moves the bodies by their velocities over a step of the given length, then sends the contact messages.</summary>
        public static bool Simulate(float step)
        {
            boxes.Clear();
            foreach (var c in Colliders) if (!c.isTrigger && c.Live) boxes[c] = c.bounds;
            columns.Clear();
            foreach (var (c, b) in boxes)
                for (int i = Mathf.FloorToInt(b.min.x / Column); i <= Mathf.FloorToInt(b.max.x / Column); i++)
                    (columns.TryGetValue(i, out var list) ? list : columns[i] = new List<Collider2D>()).Add(c);
            foreach (var body in Bodies.ToArray()) if (!body.destroyed && body.simulated) Move(body, step);
            SendContacts();
            return true;
        }

        static void Move(Rigidbody2D body, float dt)
        {
            var frozen = body.constraints;
            if (body.moveTarget.HasValue) { body.position = body.moveTarget.Value; body.moveTarget = null; }
            if (body.rotateTarget.HasValue) { body.rotation = body.rotateTarget.Value; body.rotateTarget = null; }
            if (body.bodyType == RigidbodyType2D.Static || body.IsSleeping()) return;
            if (body.bodyType == RigidbodyType2D.Dynamic) Ride(body);
            var v = body.velocity;
            if (body.bodyType == RigidbodyType2D.Dynamic)
            {
                v += gravity * body.gravityScale * dt;
                v *= 1 / (1 + body.drag * dt);
                body.angularVelocity *= 1 / (1 + body.angularDrag * dt);
            }
            if ((frozen & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((frozen & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            if ((frozen & RigidbodyConstraints2D.FreezeRotation) != 0) body.angularVelocity = 0;
            else if (body.angularVelocity != 0) body.rotation += body.angularVelocity * dt;

            var solids = body.bodyType == RigidbodyType2D.Dynamic
                ? body.GetComponentsInChildren<Collider2D>().Where(c => !c.isTrigger && c.Live && c.attachedRigidbody == body).ToList() : new List<Collider2D>();
            Collider2D support = null, supportOwn = null;
            // one already overlapping a solid collider is pushed out of it the shortest way, over a step or a few, as Unity's solver does
            foreach (var own in solids)
            {
                var ob = own.bounds;
                foreach (var (other, b) in About(ob, 0))
                {
                    if (!Near(ob, b, -Skin)) continue;
                    // how far out it is each way: right, up, left, down
                    var outs = new[] { b.max.x - ob.min.x, b.max.y - ob.min.y, ob.max.x - b.min.x, ob.max.y - b.min.y };
                    float depth = outs.Min();
                    if (depth <= Skin || !CanPair(own, other)) continue;
                    int way = Array.IndexOf(outs, depth), axis = way % 2;
                    float sign = way < 2 ? 1 : -1;
                    var p = body.position;
                    p[axis] += sign * Mathf.Min(depth, MaxCorrection);
                    body.position = p;
                    ob = own.bounds;
                    if (v[axis] * sign < 0) v[axis] = 0;
                    if (way == 1) { support = other; supportOwn = own; }
                }
            }
            for (int axis = 0; axis < 2; axis++)
            {
                float d = v[axis] * dt;
                if (d == 0) continue;
                float allowed = d, lift = 0;
                foreach (var own in solids)
                {
                    var ob = own.bounds;
                    foreach (var (other, b) in About(ob, Mathf.Abs(d)))
                    {
                        int across = 1 - axis;
                        // only what lies across our path and isn't overlapping already
                        if (ob.min[across] >= b.max[across] - Skin || ob.max[across] <= b.min[across] + Skin) continue;
                        float gap = d > 0 ? b.min[axis] - ob.max[axis] : b.max[axis] - ob.min[axis];
                        if (d > 0 ? gap < -Skin || gap > allowed : gap > Skin || gap < allowed) continue;
                        if (!CanPair(own, other)) continue;
                        // a circle is round: what meets it a little below its top rides up onto it
                        if (axis == 0 && other is CircleCollider2D && b.max.y - ob.min.y <= MaxCorrection) { lift = Mathf.Max(lift, b.max.y - ob.min.y); continue; }
                        allowed = d > 0 ? Mathf.Max(gap, 0) : Mathf.Min(gap, 0);
                        if (axis == 1 && d < 0) { support = other; supportOwn = own; }
                    }
                }
                var p = body.position;
                p[axis] += allowed;
                p.y += lift;
                body.position = p;
                if (allowed != d) v[axis] = 0;
            }
            // a circle is round: what rests on it past its top (its centre beyond the edge of what rests), on
            // nothing else that holds it up and not walking onto it, slides off
            if (support is CircleCollider2D)
            {
                Bounds ob = supportOwn.bounds, b = support.bounds;
                if ((b.center.x < ob.min.x || b.center.x > ob.max.x) && v.x * (b.center.x - ob.center.x) <= 0 && !solids.Any(HeldUp))
                {
                    var p = body.position;
                    p.x += b.center.x < ob.min.x ? Mathf.Min(b.max.x - ob.min.x + Skin, MaxCorrection) : -Mathf.Min(ob.max.x - b.min.x + Skin, MaxCorrection);
                    body.position = p;
                    support = null;
                }
            }
            foreach (var own in solids) boxes[own] = own.bounds;
            // what it rests on slows it down, as the default material's friction does under its weight
            if (support != null) v.x = Mathf.MoveTowards(v.x, 0, Friction(supportOwn, support) * Mathf.Abs(gravity.y * body.gravityScale) * dt);
            body.velocity = v;
            body.support = support;
            body.supportAt = support != null ? (Vector2)support.bounds.center : Vector2.zero;
            body.placedAt = body.position;
        }

        /// <summary>Whether what a collider rests on holds it up: something flat or a circle's top under it, or
        /// circles on both sides of it.</summary>
        static bool HeldUp(Collider2D own)
        {
            var ob = own.bounds;
            var under = About(ob, 0).Where(u => Mathf.Abs(u.Item2.max.y - ob.min.y) <= Skin && u.Item2.max.x > ob.min.x && u.Item2.min.x < ob.max.x && CanPair(own, u.Item1)).ToList();
            return under.Any(u => !(u.Item1 is CircleCollider2D) || u.Item2.center.x >= ob.min.x && u.Item2.center.x <= ob.max.x)
                || under.Any(u => u.Item2.center.x < ob.min.x) && under.Any(u => u.Item2.center.x > ob.max.x);
        }

        /// <summary>A body that rested on a collider at the last step goes as far as that collider moved since, less
        /// what the game's own code moved it the same way meanwhile (e.g. a vehicle that carries the player itself).</summary>
        static void Ride(Rigidbody2D body)
        {
            var on = body.support;
            body.support = null;
            if (on == null || !on.Live) return;
            Vector2 moved = (Vector2)on.bounds.center - body.supportAt, own = body.position - body.placedAt;
            body.position += new Vector2(Rest(moved.x, own.x), Rest(moved.y, own.y));
        }

        static float Rest(float moved, float own) => moved > 0 ? Mathf.Clamp(moved - own, 0, moved) : Mathf.Clamp(moved - own, moved, 0);

        /// <summary>Two colliders' friction: each one's material (or its body's), else Unity's default, combined as their geometric mean.</summary>
        static float Friction(Collider2D a, Collider2D b) => Mathf.Sqrt(Material(a) * Material(b));
        static float Material(Collider2D c)
        {
            var material = c.sharedMaterial != null ? c.sharedMaterial : c.attachedRigidbody != null ? c.attachedRigidbody.sharedMaterial : null;
            return material != null ? material.friction : 0.4f;
        }

        static void SendContacts()
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var live = Colliders.Where(c => c.Live).ToArray();
            var box = live.Select(c => boxes[c] = c.bounds).ToArray();
            // sweeping along x: each box is compared only with those that start before it ends
            var order = Enumerable.Range(0, live.Length).OrderBy(i => box[i].min.x).ToArray();
            for (int a = 0; a < order.Length; a++)
                for (int b = a + 1; b < order.Length && box[order[b]].min.x <= box[order[a]].max.x + Skin; b++)
                {
                    int i = Math.Min(order[a], order[b]), j = Math.Max(order[a], order[b]);
                    if (Near(box[i], box[j], Skin) && CanPair(live[i], live[j]))
                        now[(live[i], live[j])] = live[i].isTrigger || live[j].isTrigger;
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in now) Send(pair.Key, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in before) if (!now.ContainsKey(pair.Key)) Send(pair.Key, pair.Value, "Exit");
        }

        static void Send((Collider2D a, Collider2D b) pair, bool trigger, string phase)
        {
            SendTo(pair.a, pair.b, trigger, phase);
            SendTo(pair.b, pair.a, trigger, phase);
        }

        static void SendTo(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (Object.IsNull(self.gameObject)) return;
            object arg = other;
            if (!trigger)
            {
                var rs = self.attachedRigidbody; var ro = other.attachedRigidbody;
                Vector2 point = Object.IsNull(self) || Object.IsNull(other) ? Vector2.zero : (Vector2)Box(self).ClosestPoint(Box(other).center);
                Vector2 normal = Object.IsNull(self) || Object.IsNull(other) ? Vector2.zero : ((Vector2)(Box(self).center - Box(other).center)).normalized;
                arg = new Collision2D
                {
                    collider = other, otherCollider = self,
                    relativeVelocity = (ro != null ? ro.velocity : Vector2.zero) - (rs != null ? rs.velocity : Vector2.zero),
                    contactsValue = phase == "Exit" ? new ContactPoint2D[0] : new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } },
                };
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Engine.SendToGameObject(self.gameObject, message, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendToGameObject(body.gameObject, message, arg);
        }

        static Bounds Box(Collider2D c) => boxes.TryGetValue(c, out var b) ? b : c.bounds;

        /// <summary>The solid colliders, with their boxes as they stand, that lay within a column of a box (and of as
        /// far as it goes) as the step began: a body moves less than a column a step.</summary>
        static IEnumerable<(Collider2D, Bounds)> About(Bounds box, float reach)
        {
            var seen = new HashSet<Collider2D>();
            for (int i = Mathf.FloorToInt((box.min.x - reach) / Column) - 1; i <= Mathf.FloorToInt((box.max.x + reach) / Column) + 1; i++)
                if (columns.TryGetValue(i, out var list))
                    foreach (var c in list)
                        if (seen.Add(c)) yield return (c, boxes[c]);
        }

        // ---------- queries ----------
        static IEnumerable<Collider2D> Query(int layerMask, Func<Collider2D, bool> hit) =>
            Colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger) && hit(c)).ToList();

        static bool InCircle(Collider2D c, Vector2 point, float radius)
        {
            if (c is CircleCollider2D) { var b = c.bounds; return ((Vector2)b.center - point).magnitude <= radius + b.extents.x; }
            return c.bounds.SqrDistance(new Vector3(point.x, point.y, c.bounds.center.z)) <= radius * radius;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => Query(layerMask, c => InCircle(c, point, radius)).ToArray();
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => Query(layerMask, c => c.OverlapPoint(point)).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) => Query(layerMask, c => c.OverlapPoint(point)).ToArray();
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var box = new Bounds(point, size);
            return Query(layerMask, c => Near(c.bounds, box, 0)).ToArray();
        }
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
            => OverlapBox((pointA + pointB) / 2, new Vector2(Mathf.Abs(pointA.x - pointB.x), Mathf.Abs(pointA.y - pointB.y)), 0, layerMask);
    }

    [Serializable]
    public partial struct LayerMask
    {
        // Unity's built-in layers, then the names the game asks for. "Locations" (the ground) sits at 31, the
        // layer the game's own code takes for the ground (MiniBeehive hits the ground on layer 31).
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[9] = "IgnoreEverythingButPlayerAndGround"; names[31] = "Locations";
        }

        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}

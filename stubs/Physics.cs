// Stand-in for the Unity engine's physics, without a solver: colliders with world bounds (boxes as
// axis-aligned boxes, spheres), Rigidbody values, overlap and ray queries, and the trigger and collision
// messages sent each fixed step for pairs that start or stop overlapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
        public void Encapsulate(Vector3 p)
        {
            Vector3 lo = Vector3.Min(min, p), hi = Vector3.Max(max, p);
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        // A bare collider (e.g. a mesh) is the unit box of its transform.
        public virtual Bounds bounds => BoxBounds(Vector3.zero, Vector3.one);

        protected Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1))));
            return b;
        }
        internal virtual bool Sphere(out Vector3 center, out float radius)
        {
            center = default;
            radius = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => BoxBounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get { Sphere(out Vector3 c, out float r); return new Bounds(c, Vector3.one * r * 2f); }
        }
        internal override bool Sphere(out Vector3 c, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.TransformPoint(center);
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        bool sleeping;
        /// <summary>
        /// Sleep and WakeUp only set a flag that nothing here reads; in Unity they stop and restart
        /// the body's simulation.
        /// </summary>
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask() => Reset();
        internal static void Reset()
        {
            Array.Clear(names, 0, 32);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        // Names the engine does not know yet get the highest free user layer (31..8), clear of the
        // low layers that the game's masks name by number (zombies 9, blocks 12, buildings 13).
        public static int NameToLayer(string name)
        {
            // Unity returns -1 for a name no layer has; this stub instead claims a free layer, and
            // gives -1 only when layers 31 to 8 are all taken.
            int i = Array.IndexOf(names, name);
            if (i >= 0) return i;
            i = Array.FindLastIndex(names, 31, 24, n => n == null);
            if (i >= 0) names[i] = name;
            return i;
        }
        public static string LayerToName(int layer) => names[layer] ?? "";
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        internal static readonly List<Collider> colliders = new List<Collider>();
        static Dictionary<long, (Collider a, Collider b)> contacts = new Dictionary<long, (Collider, Collider)>();

        // A live collider's shape, worked out once per query or step.
        struct Shape
        {
            public Collider collider;
            public Rigidbody body;
            public bool sphere;
            public Vector3 center;
            public float radius;
            public Bounds box;
            public Shape(Collider c)
            {
                collider = c;
                body = c.attachedRigidbody;
                sphere = c.Sphere(out center, out radius);
                box = c.bounds;
            }
            public bool Touches(Vector3 c, float r) => sphere
                ? (center - c).sqrMagnitude <= (radius + r) * (radius + r)
                : (box.ClosestPoint(c) - c).sqrMagnitude <= r * r;
            public bool Overlaps(Shape o) => sphere ? o.Touches(center, radius) : o.sphere ? Touches(o.center, o.radius) : box.Intersects(o.box);
        }

        static bool On(Collider c) => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy;

        static List<Shape> Live(int mask) =>
            colliders.FindAll(c => On(c) && (mask & (1 << c.gameObject.layer)) != 0)
                .ConvertAll(c => new Shape(c));

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Live(layerMask).FindAll(c => c.Touches(position, radius)).ConvertAll(c => c.collider).ToArray();
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Exists(c => c.Touches(position, radius));

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            Vector3 d = direction.normalized;
            foreach (Shape s in Live(layerMask))
            {
                float t;
                Vector3 normal;
                Vector3 center = s.center;
                float r = s.radius;
                if (s.sphere)
                {
                    Vector3 oc = origin - center;
                    float b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
                    if (disc < 0f || oc.sqrMagnitude < r * r) continue;
                    t = -b - Mathf.Sqrt(disc);
                    normal = (origin + d * t - center).normalized;
                }
                else if (!RayBox(s.box, origin, d, out t, out normal)) continue;
                if (t < 0f || t > maxDistance || (hit.collider != null && t >= hit.distance)) continue;
                hit = new RaycastHit { collider = s.collider, distance = t, point = origin + d * t, normal = normal };
            }
            return hit.collider != null;
        }

        // Slab test; a ray starting inside the box does not hit it.
        static bool RayBox(Bounds b, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            normal = default;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) { t = 0f; return false; }
                    continue;
                }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                if (Mathf.Min(t1, t2) > near)
                {
                    near = Mathf.Min(t1, t2);
                    normal = Vector3.zero;
                    normal[i] = -Mathf.Sign(d[i]);
                }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            t = near;
            return near <= far && near >= 0f;
        }

        // One fixed step: pairs with a Rigidbody on at least one side that start or stop overlapping get
        // OnTriggerEnter/Exit (when either is a trigger) or OnCollisionEnter/Exit. Pairs whose collider was
        // disabled, deactivated or destroyed, also by a handler earlier in the step, are dropped without a
        // message, as in the engine.
        internal static void Step()
        {
            // Only Enter and Exit are sent, while Unity also sends OnTriggerStay and
            // OnCollisionStay on each step a pair stays in contact.
            List<Shape> live = Live(AllLayers);
            var now = new Dictionary<long, (Collider, Collider)>();
            foreach (Shape a in live)
            {
                if (a.body == null) continue;
                foreach (Shape b in live)
                    if (b.collider != a.collider && b.body != a.body && a.Overlaps(b))
                        now[Key(a.collider, b.collider)] = a.collider.GetInstanceID() < b.collider.GetInstanceID() ? (a.collider, b.collider) : (b.collider, a.collider);
            }
            var old = contacts;
            contacts = now;
            foreach (var pair in now)
                if (!old.ContainsKey(pair.Key)) Notify(pair.Value.Item1, pair.Value.Item2, "Enter");
            foreach (var pair in old)
                if (!now.ContainsKey(pair.Key))
                    Notify(pair.Value.a, pair.Value.b, "Exit");
        }

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? x << 32 | y : y << 32 | x;
        }

        static void Notify(Collider a, Collider b, string phase)
        {
            if (!On(a) || !On(b)) return;
            // isKinematic is ignored, so two kinematic bodies still get collision messages, which
            // Unity sends only when at least one body is non-kinematic.
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)b : new Collision { collider = b });
            Deliver(b, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)a : new Collision { collider = a });
        }

        // To the collider's object, and to its Rigidbody's object when that is a parent.
        static void Deliver(Collider to, string message, object arg)
        {
            GameObject body = to.attachedRigidbody?.gameObject;
            foreach (GameObject go in body != null && body != to.gameObject ? new[] { to.gameObject, body } : new[] { to.gameObject })
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed) Engine.Call(m, message, true, arg);
        }

        internal static void Reset()
        {
            colliders.Clear();
            contacts.Clear();
        }
    }
}

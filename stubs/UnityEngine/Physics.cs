// Stand-in for Unity's physics: box, capsule and sphere colliders with axis-aligned world bounds,
// overlap and ray queries, rigidbodies that move each fixed step, and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds
        {
            get
            {
                Bounds l = LocalBox;
                var b = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(l.center + Vector3.Scale(l.extents,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
        public Vector3 ClosestPointOnBounds(Vector3 p) => bounds.ClosestPoint(p);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }

    public class Rigidbody : Component
    {
        Vector3 _velocity;
        public bool isKinematic;
        // Setting a velocity wakes the body, as in the engine.
        public Vector3 velocity { get => _velocity; set { _velocity = value; sleeping = false; } }
        [NonSerialized] Vector3 force;
        [NonSerialized] internal bool sleeping;
        /// <summary>
        /// Force goes straight into velocity with no mass or force mode, and Integrate adds no
        /// gravity or drag, unlike Unity, where AddForce divides by mass and a body with useGravity
        /// set falls.
        /// </summary>
        public void AddForce(Vector3 f) { force += f; sleeping = false; }
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        /// <summary>
        /// The transform moves at once in this stub, while in Unity MovePosition takes effect
        /// during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void Sleep() { velocity = Vector3.zero; force = Vector3.zero; sleeping = true; }

        internal void Integrate(float dt)
        {
            if (isKinematic || sleeping) return;
            velocity += force * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<int> ignoredPairs = new HashSet<int>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { ignoredPairs.Clear(); touching.Clear(); }

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            int key = Math.Min(a, b) * 32 + Math.Max(a, b);
            if (ignore) ignoredPairs.Add(key); else ignoredPairs.Remove(key);
        }
        static bool Ignored(int a, int b) => ignoredPairs.Contains(Math.Min(a, b) * 32 + Math.Max(a, b));

        static IEnumerable<Collider> Live(int mask) => Engine.colliders.Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0);

        /// <summary>
        /// Hits are found against each collider's axis-aligned world bounds, so a sphere or capsule
        /// is hit as its box, while Unity tests the exact shape.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hit = default(RaycastHit);
            float best = float.MaxValue;
            foreach (var c in Live(layerMask))
            {
                float d = c.bounds.IntersectRay(ray);
                if (d >= 0 && d <= maxDistance && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hit.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.MaxValue);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);

        /// <summary>
        /// As with Raycast, the sphere is tested against each collider's bounds box rather than its
        /// exact shape as in Unity.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 center, float radius, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Where(c => Vector3.Distance(c.bounds.ClosestPoint(center), center) <= radius).ToArray();

        // One fixed step: awake bodies move, then colliders that newly touch send their messages.
        internal static void Step(float dt)
        {
            // A step only moves bodies and sends messages, so solid colliders pass through each
            // other, whereas Unity pushes them apart.
            var moves = new Dictionary<Collider, Vector3>();
            foreach (var rb in Engine.bodies.ToArray())
            {
                if (!rb.gameObject.activeInHierarchy || !rb.gameObject.inScene) continue;
                Vector3 before = rb.transform.position;
                rb.Integrate(dt);
                foreach (var c in rb.GetComponentsInChildren<Collider>()) moves[c] = rb.transform.position - before;
            }
            var now = new HashSet<(Collider, Collider)>();
            var all = Engine.colliders.Where(c => c.Live).ToArray();
            var bodyOf = all.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (var a in all.Where(c => bodyOf[c] != null))
                foreach (var b in all)
                {
                    if (a == b || (bodyOf[b] != null && bodyOf[b] == bodyOf[a])) continue;
                    if (Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (now.Contains(key) || !Touch(a, b, moves)) continue;
                    now.Add(key);
                }
            foreach (var k in now.Where(k => !touching.Contains(k)).ToArray()) Contact(k.Item1, k.Item2, true);
            foreach (var k in touching.Where(k => !now.Contains(k)).ToArray())
                if (k.Item1.Live && k.Item2.Live) Contact(k.Item1, k.Item2, false);
            touching = now;
        }

        // Touching now, or swept into during this step's move.
        static bool Touch(Collider a, Collider b, Dictionary<Collider, Vector3> moves)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            if (ba.Intersects(bb)) return true;
            moves.TryGetValue(a, out var da);
            moves.TryGetValue(b, out var db);
            Vector3 d = da - db;
            if (d.sqrMagnitude < 1e-8f) return false;
            var grown = new Bounds(bb.center, bb.size + ba.size);
            Vector3 start = ba.center - d;
            if (grown.Contains(start)) return false;
            float t = grown.IntersectRay(new Ray(start, d));
            return t >= 0 && t <= d.magnitude;
        }

        static void Contact(Collider a, Collider b, bool enter)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // No OnCollisionExit, OnCollisionStay or OnTriggerStay messages are sent in this stub,
            // unlike Unity.
            if (!enter && !trigger) return;
            string msg = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : "OnCollisionEnter";
            Send(a, b, msg, trigger);
            Send(b, a, msg, trigger);
        }

        static void Send(Collider self, Collider other, string msg, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision { collider = other };
            self.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        [SerializeField] Material sharedMaterial = new Material();
        [NonSerialized] bool ownMaterial;
        // Like the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = new Material { color = sharedMaterial.color }; ownMaterial = true; }
                return sharedMaterial;
            }
        }
        // No meshes here: a renderer covers its object's collider, or a unit cube at its scale.
        public Bounds bounds
        {
            get
            {
                var c = GetComponent<Collider>();
                return c != null ? c.bounds : new Bounds(transform.position, transform.lossyScale);
            }
        }
    }

    public class MeshRenderer : Renderer { }
}

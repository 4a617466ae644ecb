// Stands in for Unity's physics, plainly: colliders with world bounds from the transform, a Rigidbody moved by
// its velocity and forces (gravity stops at the ground plane y = 0, as the arenas' floors), and each fixed step
// the trigger/collision messages for overlapping pairs, plus OverlapSphere/CheckSphere/Raycast/Linecast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // Unity's built-in layers; any other name gets the next free layer from 8 on, the same for the whole run.
        public static int NameToLayer(string layerName)
        {
            // A non-empty name that is not listed is added here, whereas Unity returns -1 for a
            // layer name that is not set up in the project.
            int i = names.IndexOf(layerName);
            if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Bounds bounds => !Live ? default(Bounds) : LocalBox(out Vector3 size) ? Box(center, size) : Sphere(out Vector3 c, out float r) ? new Bounds(c, Vector3.one * (2 * r)) : default;

        internal virtual bool LocalBox(out Vector3 size) { size = Vector3.zero; return false; }
        internal virtual bool Sphere(out Vector3 worldCenter, out float worldRadius) { worldCenter = Vector3.zero; worldRadius = 0; return false; }

        Bounds Box(Vector3 c, Vector3 size)
        {
            Vector3 lo = transform.TransformPoint(c), hi = lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(c + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        internal bool Live => !m_Destroyed && m_Enabled && m_GameObject.IsScene && m_GameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override bool LocalBox(out Vector3 s) { s = size; return true; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override bool Sphere(out Vector3 worldCenter, out float worldRadius)
        {
            Vector3 s = transform.lossyScale;
            worldCenter = transform.TransformPoint(center);
            worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override bool LocalBox(out Vector3 s)
        {
            s = Vector3.one * (2 * radius);
            s[direction] = Math.Max(height, 2 * radius);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public RigidbodyConstraints constraints;
        Vector3 acceleration;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) acceleration += force / mass;
            else if (mode == ForceMode.Acceleration) acceleration += force;
            else velocity += mode == ForceMode.Impulse ? force / mass : force;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// The position changes at once here, whereas Unity's MovePosition moves the body during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        internal void Integrate(float dt)
        {
            Vector3 v = velocity + acceleration * dt;
            acceleration = Vector3.zero;
            v += Physics.gravity * dt;
            v *= Math.Max(0f, 1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            Vector3 p = transform.position, next = p + v * dt;
            if (p.y >= 0f && next.y < 0f) { next.y = 0f; v.y = 0f; }
            velocity = v;
            if (next != p) transform.position = next;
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
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> LiveColliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (GameObject g in EngineLoop.objects)
                if (((1 << g.layer) & layerMask) != 0 && g.IsScene && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        // A collider's world shape, computed once per query or step: a sphere, or else its world bounds.
        struct Shape
        {
            public bool sphere;
            public Vector3 c;
            public float r;
            public Bounds box;

            public Shape(Collider col)
            {
                sphere = col.Sphere(out c, out r);
                box = sphere ? new Bounds(c, Vector3.one * (2 * r)) : col.bounds;
            }

            public bool Touches(Vector3 p, float rad)
            {
                if (sphere) return (c - p).sqrMagnitude <= (r + rad) * (r + rad);
                Vector3 lo = box.min, hi = box.max;
                var q = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
                return (q - p).sqrMagnitude <= rad * rad;
            }

            public bool Overlaps(Shape o) => box.Intersects(o.box) && (sphere ? o.Touches(c, r) : !o.sphere || Touches(o.c, o.r));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            LiveColliders(layerMask).FindAll(c => new Shape(c).Touches(position, radius)).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1) =>
            LiveColliders(layerMask).Exists(c => new Shape(c).Touches(position, radius));

        /// <summary>
        /// The default mask here includes every layer, whereas Unity's Raycast defaults to all
        /// layers except Ignore Raycast.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in LiveColliders(layerMask))
            {
                float t = Entry(c, origin, d);
                // A collider that contains the origin counts here as a hit at distance 0, whereas
                // Unity's Raycast does not detect colliders that the ray starts inside.
                if (t >= 0f && t <= best) { best = t; hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t }; }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1) => Linecast(start, end, out RaycastHit hit, layerMask);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1) =>
            Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

        // Distance along the unit direction d at which the ray enters the collider (0 if it starts inside), or -1.
        static float Entry(Collider c, Vector3 o, Vector3 d)
        {
            var shape = new Shape(c);
            if (shape.sphere)
            {
                float r = shape.r;
                Vector3 m = o - shape.c;
                float b = Vector3.Dot(m, d), k = m.sqrMagnitude - r * r;
                if (k <= 0f) return 0f;
                float disc = b * b - k;
                return b > 0f || disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
            }
            Bounds box = shape.box;
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < box.min[i] || o[i] > box.max[i]) return -1f;
                    continue;
                }
                float t1 = (box.min[i] - o[i]) / d[i], t2 = (box.max[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        // One fixed step: move the rigidbodies, then send the contact messages of the overlapping pairs.
        internal static void Simulate(float dt)
        {
            foreach (GameObject g in EngineLoop.objects.ToArray())
                if (g.IsScene && g.activeInHierarchy && g.GetComponent<Rigidbody>() is Rigidbody body)
                    body.Integrate(dt);

            List<Collider> cols = LiveColliders(-1);
            var bodies = cols.ConvertAll(c => c.GetComponentInParent<Rigidbody>());
            var shapes = cols.ConvertAll(c => new Shape(c));
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // A pair counts here even when neither collider has a Rigidbody, whereas Unity
                    // sends trigger and collision messages only when at least one of them does;
                    // overlapping solid colliders are also never pushed apart here.
                    if (a.m_GameObject == b.m_GameObject || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) || !shapes[i].Overlaps(shapes[j])) continue;
                    var pair = (a, b);
                    now.Add(pair);
                    bool trigger = a.isTrigger || b.isTrigger, stay = contacts.Contains(pair);
                    if (trigger) Send(a, b, stay ? "OnTriggerStay" : "OnTriggerEnter");
                    else if (!stay) Send(a, b, "OnCollisionEnter");
                }
            foreach (var pair in contacts)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                    Send(pair.Item1, pair.Item2, "OnTriggerExit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Send(Collider a, Collider b, string message)
        {
            bool collision = message == "OnCollisionEnter";
            Deliver(a, collision ? new Collision { collider = b } : (object)b, message);
            Deliver(b, collision ? new Collision { collider = a } : (object)a, message);
        }

        static void Deliver(Collider to, object arg, string message)
        {
            if (!to.Live) return;
            foreach (Component c in to.m_GameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) EngineLoop.CallByName(mb, message, arg);
        }
    }
}

// Stands in for Unity's 2D physics (and the one 3D raycast the scripts use). No solver: a non-kinematic
// Rigidbody2D moves by its velocity and gravity; after each fixed step every pair of colliders that starts to
// overlap, one of them with a Rigidbody2D, sends OnTriggerEnter2D or OnCollisionEnter2D to both objects.
// Colliders are tested as their world boxes (polygons as the box of their points) and circles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector3 Center => transform.TransformPoint(offset);
        internal abstract Bounds WorldBounds { get; }

        public bool OverlapPoint(Vector2 point) => Physics2D.Overlap(this, new Bounds(point, Vector3.zero));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Bounds WorldBounds => transform.WorldBox(offset, size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
        internal override Bounds WorldBounds => new Bounds(Center, new Vector3(2 * WorldRadius, 2 * WorldRadius, 0));
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override Bounds WorldBounds
        {
            get
            {
                var local = new Bounds(points.FirstOrDefault(), Vector3.zero);
                foreach (var p in points)
                    local.Encapsulate(p);
                return transform.WorldBox(offset + (Vector2)local.center, local.size);
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int m) => new LayerMask { mask = m };

        /// <summary>
        /// Unity skips a name that is not a layer; here Array.IndexOf gives −1 for it, and because
        /// C# masks an int shift count to five bits, 1 &lt;&lt; −1 sets bit 31.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << Array.IndexOf(builtInLayers, n));

        static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();

        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = Colliders();
            var bodied = colliders.Select(c => c.GetComponentInParent<Rigidbody2D>() != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((bodied[i] || bodied[j]) && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Where(pair => !contacts.Contains(pair)).ToList())
            {
                if (!a || !b || !a.enabled || !b.enabled)
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        internal static bool Overlap(Collider2D a, Collider2D b) =>
            a is CircleCollider2D ca && b is CircleCollider2D cb ? Vector2.Distance(ca.Center, cb.Center) <= ca.WorldRadius + cb.WorldRadius
            : a is CircleCollider2D ? Overlap(a, b.WorldBounds)
            : Overlap(b, a.WorldBounds);

        internal static bool Overlap(Collider2D a, Bounds box)
        {
            if (!(a is CircleCollider2D circle))
                return Overlap(a.WorldBounds, box);
            var c = a.Center;
            var nearest = new Vector2(Mathf.Clamp(c.x, box.min.x, box.max.x), Mathf.Clamp(c.y, box.min.y, box.max.y));
            return Vector2.Distance(c, nearest) <= circle.WorldRadius;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var box = c.WorldBounds;
                var d = Physics.Enter(origin, direction, new Vector3(box.min.x, box.min.y, -1), new Vector3(box.max.x, box.max.y, 1));
                if (d.HasValue && d.Value <= distance)
                    hits.Add(new RaycastHit2D { point = origin + direction * d.Value, distance = d.Value });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                var center = box.transform.TransformPoint(box.center);
                var half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
                // Unlike Unity, whose 3D Raycast ignores a collider the ray starts inside, a ray
                // starting inside a box here hits it at distance 0. The box also stays aligned to
                // the world axes however the object is rotated, and BoxCollider is the only
                // collider tested.
                var d = Enter(origin, direction.normalized, center - half, center + half);
                if (d.HasValue && (hitInfo.collider == null || d.Value < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = box, distance = d.Value };
            }
            return hitInfo.collider != null;
        }

        // Distance along the ray to where it enters the box, or null when it misses (slab test).
        internal static float? Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }
}

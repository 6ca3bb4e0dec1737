// Stand-in for the Unity engine's 2D physics (not Unity's code), kept plain: boxes, gravity and
// velocity, dynamic bodies pushed out of solid colliders that have no moving body, trigger and
// collision enter messages, raycasts and circle overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        /// <summary>
        /// Collider2D's own bounds here have zero size and sit at the object's position, whereas
        /// Unity's bounds enclose the collider's actual shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Only position, lossy scale and offset go into these bounds, and rotation is
                // ignored. Unity's BoxCollider2D bounds follow the rotated box.
                return new Bounds(transform.position + Vector3.Scale(s, offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    // The 3D box collider: only declared by a script, never used.
    public class BoxCollider : Component { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1f, mass = 1f;
        public bool simulated = true;
        public CollisionDetectionMode2D collisionDetectionMode;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Here velocity changes at once, even in Force mode, and for any body type. Unity adds
            // forces during the next physics step and ignores them on kinematic and static bodies.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Collision2D(Collider2D other) { collider = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform { get { return collider?.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() { touching.Clear(); }

        static List<Collider2D> Colliders()
        {
            return Engine.Live<Collider2D>().FindAll(c => c.attachedRigidbody == null || c.attachedRigidbody.simulated);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        static bool Moving(Rigidbody2D rb) { return rb != null && rb.bodyType != RigidbodyType2D.Static; }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
            {
                if (!rb.simulated || rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * (rb.gravityScale * dt);
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            List<Collider2D> colliders = Colliders();
            var bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            var bounds = colliders.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Overlap(bounds[i], bounds[j]))
                        now.Add((colliders[i], colliders[j]));
            var began = new List<(Collider2D, Collider2D)>();
            foreach (var pair in now) if (!touching.Contains(pair)) began.Add(pair);
            touching = now;
            for (int i = 0; i < colliders.Count; i++)
            {
                if (colliders[i].isTrigger || bodies[i] == null || bodies[i].bodyType != RigidbodyType2D.Dynamic) continue;
                for (int j = 0; j < colliders.Count; j++)
                    if (!colliders[j].isTrigger && !Moving(bodies[j])) PushOut(bodies[i], colliders[i].bounds, bounds[j]);
            }
            foreach (var (a, b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        // Moves the body out along the shortest way and drops its velocity into the solid.
        static void PushOut(Rigidbody2D rb, Bounds a, Bounds b)
        {
            if (!Overlap(a, b)) return;
            float up = b.max.y - a.min.y, down = a.max.y - b.min.y, right = b.max.x - a.min.x, left = a.max.x - b.min.x;
            float least = Math.Min(Math.Min(up, down), Math.Min(right, left));
            Vector2 v = rb.velocity;
            Vector3 move;
            if (least == up) { move = new Vector3(0, up); v.y = Math.Max(v.y, 0); }
            else if (least == down) { move = new Vector3(0, -down); v.y = Math.Min(v.y, 0); }
            else if (least == right) { move = new Vector3(right, 0); v.x = Math.Max(v.x, 0); }
            else { move = new Vector3(-left, 0); v.x = Math.Min(v.x, 0); }
            rb.velocity = v;
            rb.transform.position += move;
        }

        // The nearest collider in the mask along the ray, triggers included; a ray that starts inside
        // a collider hits it at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction / direction.magnitude;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (RayBox(origin, d, c.bounds, out float t) && t <= distance && t < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = t };
            }
            return hit.collider != null ? hit : new RaycastHit2D();
        }

        static bool RayBox(Vector2 o, Vector2 d, Bounds b, out float t)
        {
            float near = 0, far = float.MaxValue;
            float[] origin = { o.x, o.y }, dir = { d.x, d.y }, min = { b.min.x, b.min.y }, max = { b.max.x, b.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return near <= far;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().FindAll(c =>
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
                Bounds b = c.bounds;
                float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
                float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }
    }
}

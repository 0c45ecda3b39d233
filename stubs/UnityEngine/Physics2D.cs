// A stand-in for the Unity engine: 2D bodies and colliders, rays, overlaps and trigger messages,
// and the 3D Rigidbody's spin. No contact response: bodies pass through one another.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force }
    public enum ForceMode { Force, Acceleration }
    public enum CapsuleDirection2D { Vertical, Horizontal }

    public struct ContactFilter2D { }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        [NonSerialized] internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            this.force += force;
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) =>
            AddForce(transform.rotation * relativeForce, mode);
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public float mass = 1;
        public Vector3 angularVelocity;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // The torque acts at once through deltaTime and Force mode divides by mass, while
            // Unity applies it in the physics step and divides by the body's inertia tensor.
            Vector3 change = transform.rotation * torque * Time.deltaTime;
            if (mode == ForceMode.Force) change = change / mass;
            angularVelocity = angularVelocity + change;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb && rb) return rb;
                return null;
            }
        }

        internal Vector2 Center => transform.TransformPoint(offset);
        internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal virtual Vector2 Extents => Vector2.zero;
        internal virtual float Radius => -1;

        public Bounds bounds
        {
            get
            {
                Vector2 c = Center, e = Radius >= 0 ? new Vector2(Radius, Radius) : Extents;
                return new Bounds { min = c - e, max = c + e };
            }
        }

        internal bool Live => enabled && gameObject.activeInHierarchy && !destroyed;

        internal bool Contains(Vector2 p)
        {
            if (Radius >= 0) return (p - Center).magnitude <= Radius;
            Bounds b = bounds;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }

        // The distance along a unit direction at which the ray first meets the shape, or -1.
        internal float Cast(Vector2 o, Vector2 d)
        {
            if (Contains(o)) return 0;
            if (Radius >= 0)
            {
                Vector2 m = o - Center;
                float b = m.x * d.x + m.y * d.y, c = m.x * m.x + m.y * m.y - Radius * Radius, disc = b * b - c;
                return disc < 0 || -b - Mathf.Sqrt(disc) < 0 ? -1 : -b - Mathf.Sqrt(disc);
            }
            Bounds box = bounds;
            float near = 0, far = float.PositiveInfinity;
            float[] os = { o.x, o.y }, ds = { d.x, d.y }, mins = { box.min.x, box.min.y }, maxs = { box.max.x, box.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < mins[i] || os[i] > maxs[i]) return -1; continue; }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (Radius >= 0 && other.Radius >= 0) return (Center - other.Center).magnitude <= Radius + other.Radius;
            if (Radius >= 0) return other.OverlapsCircle(Center, Radius);
            if (other.Radius >= 0) return OverlapsCircle(other.Center, other.Radius);
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        internal bool OverlapsCircle(Vector2 point, float radius)
        {
            if (Radius >= 0) return (point - Center).magnitude <= radius + Radius;
            Bounds b = bounds;
            Vector2 nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
            return (point - nearest).magnitude <= radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box stays axis-aligned whatever the transform's rotation, while Unity's
        /// BoxCollider2D turns with its transform.
        /// </summary>
        internal override Vector2 Extents => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public CapsuleDirection2D direction;
        /// <summary>
        /// The capsule is treated as its bounding box, without Unity's rounded ends, and direction
        /// is not read.
        /// </summary>
        internal override Vector2 Extents => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius * Math.Max(Scale.x, Scale.y);
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        public Vector2[] GetPath(int index) => paths[index];

        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = points;
        }

        /// <summary>
        /// The polygon becomes a box centred on the collider that reaches the farthest x and y of
        /// any point, while Unity tests the path's real shape.
        /// </summary>
        internal override Vector2 Extents
        {
            get
            {
                Vector2[] all = paths.SelectMany(p => p).ToArray();
                if (all.Length == 0) return Vector2.zero;
                float ex = all.Max(p => Math.Abs(p.x)), ey = all.Max(p => Math.Abs(p.y));
                return new Vector2(ex * Scale.x, ey * Scale.y);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.Live);

        /// <summary>
        /// The default mask of -1 takes in every layer, while Unity's default also leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            float bestDistance = distance;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Cast(origin, d);
                if (t < 0 || t > bestDistance || (best.collider != null && t == bestDistance)) continue;
                bestDistance = t;
                Vector2 point = origin + d * t, n = point - c.Center;
                if (c.Radius < 0)
                {
                    Vector2 e = c.Extents;
                    n = Math.Abs(n.x) * e.y >= Math.Abs(n.y) * e.x ? new Vector2(Math.Sign(n.x), 0) : new Vector2(0, Math.Sign(n.y));
                }
                best = new RaycastHit2D { collider = c, point = point, distance = t, normal = t == 0 ? -d : n.normalized };
            }
            return best;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders(layerMask).Where(c => c.OverlapsCircle(point, radius)).ToArray();

        // One physics step: forces, gravity and velocity move the bodies, then trigger messages.
        internal static void Simulate(float step)
        {
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy).ToList())
            {
                foreach (Rigidbody2D rb in o.GetComponents<Rigidbody2D>())
                {
                    rb.velocity = rb.velocity + rb.force / rb.mass * step + gravity * rb.gravityScale * step;
                    rb.force = Vector2.zero;
                    rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * step);
                    rb.transform.rotation = Quaternion.Euler(0, 0, rb.angularVelocity * step) * rb.transform.rotation;
                }
                foreach (Rigidbody rb in o.GetComponents<Rigidbody>())
                {
                    Vector3 w = rb.angularVelocity * step;
                    // Euler takes degrees, so the spin is read as degrees per second here, while
                    // Unity's Rigidbody.angularVelocity is in radians per second.
                    if (w.magnitude > 0) rb.transform.rotation = Quaternion.Euler(w.x, w.y, w.z) * rb.transform.rotation;
                }
            }
            Collider2D[] all = Colliders(-1).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Only pairs on one game object are skipped here, while Unity never pairs two
                    // colliders attached to the same Rigidbody2D, child objects included.
                    if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody != null || b.attachedRigidbody != null)
                        && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                touching.Remove(pair);
                Send(pair, "OnTriggerExit2D");
            }
            foreach (var pair in now)
                Send(pair, touching.Add(pair) ? "OnTriggerEnter2D" : "OnTriggerStay2D");
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (!self.gameObject.activeInHierarchy || self.gameObject.destroyed) return;
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && !b.destroyed) Engine.Call(b, message, other);
        }
    }
}

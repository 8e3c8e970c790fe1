// Stand-in for Unity's 2D physics (Unity is a whole engine and is not rebuilt here): box and circle
// colliders as axis-aligned shapes, overlap queries with layer masks, Dynamic bodies moved by velocity and
// gravity, and OnTriggerEnter2D when a trigger starts to overlap.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => transform.TransformPoint(offset);

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 HalfExtents
        {
            // The transform's rotation is ignored, so the box stays axis-aligned. Unity's box
            // collider turns with its transform.
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>A unit mass: the force changes the velocity over one frame.</summary>
        public void AddForce(Vector2 force) { if (bodyType == RigidbodyType2D.Dynamic) velocity += force * Time.deltaTime; }

        /// <summary>No rotation in the stand-in: the force moves the body as AddForce does.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) => AddForce(force);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        private static string[] names;

        /// <summary>Layer names come from ProjectSettings/Layers.txt beside the build ("8 Ground" a line).</summary>
        public static int NameToLayer(string layerName)
        {
            if (names == null)
            {
                names = new string[32];
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt")))
                {
                    string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                    if (parts.Length == 2) names[int.Parse(parts[0])] = parts[1].Trim();
                }
            }
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        private static IEnumerable<Collider2D> Colliders(int layerMask) =>
            PlayerLoop.live.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToList();

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => Overlap(c, point, Vector2.zero, 0)).ToArray();

        /// <summary>
        /// The angle argument is ignored here, so the box is never rotated. Unity casts the box
        /// rotated by that angle.
        /// </summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, size / 2, 0, direction, results, distance, layerMask);

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, Vector2.zero, radius, direction, results, distance, layerMask);

        /// <summary>The shape is swept in small steps along direction; a distance of 0 is an overlap test.</summary>
        private static int Cast(Vector2 origin, Vector2 half, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            // An infinite distance tests only the origin in this stub. Unity sweeps an infinite
            // distance without limit.
            float reach = direction == Vector2.zero || float.IsInfinity(distance) ? 0 : distance;
            int count = 0;
            foreach (Collider2D c in Colliders(layerMask))
                for (float d = 0; d <= reach && count < results.Length; d += Math.Max(reach / 16, 1e-3f))
                {
                    Vector2 at = origin + direction.normalized * d;
                    if (!Overlap(c, at, half, radius)) continue;
                    results[count++] = new RaycastHit2D { collider = c };
                    break;
                }
            return count;
        }

        /// <summary>Does collider c overlap a box (half extents) or circle (radius) at center?</summary>
        private static bool Overlap(Collider2D c, Vector2 center, Vector2 half, float radius)
        {
            Vector2 cc = c.Center;
            if (c is BoxCollider2D box)
            {
                Vector2 h = box.HalfExtents;
                if (radius <= 0) return Math.Abs(cc.x - center.x) <= h.x + half.x && Math.Abs(cc.y - center.y) <= h.y + half.y;
                var nearest = new Vector2(Mathf.Clamp(center.x, cc.x - h.x, cc.x + h.x), Mathf.Clamp(center.y, cc.y - h.y, cc.y + h.y));
                return (nearest - center).magnitude <= radius;
            }
            float r = ((CircleCollider2D)c).WorldRadius;
            if (radius > 0 || half == Vector2.zero) return (cc - center).magnitude <= r + radius;
            var near = new Vector2(Mathf.Clamp(cc.x, center.x - half.x, center.x + half.x), Mathf.Clamp(cc.y, center.y - half.y, center.y + half.y));
            return (near - cc).magnitude <= r;
        }

        private static bool Overlap(Collider2D a, Collider2D b) => a is BoxCollider2D box
            ? Overlap(b, a.Center, box.HalfExtents, 0)
            : Overlap(b, a.Center, Vector2.zero, ((CircleCollider2D)a).WorldRadius);

        /// <summary>
        /// Bodies move with no collision response, so they pass through solid colliders. Only
        /// OnTriggerEnter2D is sent. Unity also resolves contacts and sends OnTriggerStay2D,
        /// OnTriggerExit2D and the OnCollision2D messages.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in PlayerLoop.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                if (body.bodyType != RigidbodyType2D.Dynamic) continue;
                body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            List<Collider2D> all = Colliders(-1).ToList();
            List<Rigidbody2D> bodies = all.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (!(a.isTrigger || b.isTrigger) || ra == null && rb == null || ra == rb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (Component c in a.gameObject.components.ToList()) PlayerLoop.Send(c, "OnTriggerEnter2D", b);
                    foreach (Component c in b.gameObject.components.ToList()) PlayerLoop.Send(c, "OnTriggerEnter2D", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}

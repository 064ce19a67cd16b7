// Stand-in for Unity's 2D physics, geometry only: ray, point and overlap queries against box, circle and edge colliders; no dynamics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public float mass = 1;
    }

    /// <summary>
    /// Holds only the collider and distance. Unity's hit also reports point, normal and fraction,
    /// and converts to bool by whether anything was hit. Here callers must test collider against
    /// null.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    /// <summary>
    /// Only layer filtering exists in this stub. Unity's filter also has trigger, depth and
    /// normal-angle options.
    /// </summary>
    public struct ContactFilter2D
    {
        public LayerMask layerMask;
        public bool useLayerMask;
    }

    /// <summary>
    /// Unlike Unity's, this collider has no isTrigger, bounds or attachedRigidbody members, so
    /// every enabled collider is queried alike.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        // the collider in world space: an outline (closed for solids) widened by a radius
        internal abstract Vector2[] Outline(out float radius, out bool solid);

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            var count = 0;
            foreach (var other in Physics2D.Colliders(contactFilter.useLayerMask ? contactFilter.layerMask.value : ~0))
            {
                if (other != this && count < results.Length && Physics2D.Overlap(this, other))
                {
                    results[count++] = other;
                }
            }
            return count;
        }

        internal Vector2 World(Vector2 point) { return transform.TransformPoint(point + offset); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2[] Outline(out float radius, out bool solid)
        {
            radius = 0;
            solid = true;
            var h = size / 2;
            return new[] { World(new Vector2(-h.x, -h.y)), World(new Vector2(h.x, -h.y)), World(h), World(new Vector2(-h.x, h.y)) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2[] Outline(out float worldRadius, out bool solid)
        {
            var scale = transform.lossyScale;
            worldRadius = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            solid = true;
            return new[] { World(Vector2.zero) };
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius;

        internal override Vector2[] Outline(out float radius, out bool solid)
        {
            radius = edgeRadius;
            solid = false;
            return points.Select(World).ToArray();
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var results = new RaycastHit2D[1];
            RaycastNonAlloc(origin, direction, results, distance, layerMask);
            return results[0];
        }

        // distance 0 (or no direction) tests the point itself; hits come nearest first
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var collider in Colliders(layerMask))
            {
                var outline = collider.Outline(out var radius, out var solid);
                var t = Contains(outline, radius, solid, origin) ? 0 : distance > 0 && dir != Vector2.zero ? RayDistance(outline, radius, solid, origin, dir) : float.MaxValue;
                if (t <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = t });
                }
            }
            var sorted = hits.OrderBy(h => h.distance).Take(results.Length).ToArray();
            sorted.CopyTo(results, 0);
            return sorted.Length;
        }

        internal static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Host.LiveComponents<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            var outlineA = a.Outline(out var radiusA, out var solidA);
            var outlineB = b.Outline(out var radiusB, out var solidB);
            return Segments(outlineA, solidA).Any(s => Segments(outlineB, solidB).Any(o => SegmentDistance(s.Item1, s.Item2, o.Item1, o.Item2) <= radiusA + radiusB))
                || Contains(outlineA, radiusA, solidA, outlineB[0]) || Contains(outlineB, radiusB, solidB, outlineA[0]);
        }

        static bool Contains(Vector2[] outline, float radius, bool solid, Vector2 p)
        {
            var inside = false;
            if (solid && outline.Length > 2)
            {
                for (int i = 0, j = outline.Length - 1; i < outline.Length; j = i++)
                {
                    if ((outline[i].y > p.y) != (outline[j].y > p.y) &&
                        p.x < (outline[j].x - outline[i].x) * (p.y - outline[i].y) / (outline[j].y - outline[i].y) + outline[i].x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside || Segments(outline, solid).Any(s => PointDistance(p, s.Item1, s.Item2) <= radius + 1e-5f);
        }

        static float RayDistance(Vector2[] outline, float radius, bool solid, Vector2 origin, Vector2 dir)
        {
            var nearest = float.MaxValue;
            foreach (var (a, b) in Segments(outline, solid))
            {
                if (radius > 0 && a == b)
                {
                    var m = origin - a;
                    var along = Vector2.Dot(m, dir);
                    var discriminant = along * along - (m.sqrMagnitude - radius * radius);
                    if (discriminant >= 0 && -along - (float) Math.Sqrt(discriminant) >= 0)
                    {
                        nearest = Math.Min(nearest, -along - (float) Math.Sqrt(discriminant));
                    }
                    continue;
                }
                var edge = b - a;
                var denominator = Cross(dir, edge);
                if (Math.Abs(denominator) < 1e-9f)
                {
                    continue;
                }
                var t = Cross(a - origin, edge) / denominator;
                var u = Cross(a - origin, dir) / denominator;
                if (t >= 0 && u >= 0 && u <= 1)
                {
                    nearest = Math.Min(nearest, t);
                }
            }
            return nearest;
        }

        static IEnumerable<(Vector2, Vector2)> Segments(Vector2[] outline, bool closed)
        {
            if (outline.Length == 1)
            {
                yield return (outline[0], outline[0]);
            }
            for (var i = 0; i + 1 < outline.Length; i++)
            {
                yield return (outline[i], outline[i + 1]);
            }
            if (closed && outline.Length > 2)
            {
                yield return (outline[outline.Length - 1], outline[0]);
            }
        }

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        static float PointDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            var t = ab.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
            return (p - (a + ab * t)).magnitude;
        }

        static float SegmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            var denominator = Cross(b - a, d - c);
            if (Math.Abs(denominator) > 1e-9f)
            {
                var t = Cross(c - a, d - c) / denominator;
                var u = Cross(c - a, b - a) / denominator;
                if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
                {
                    return 0;
                }
            }
            return Math.Min(Math.Min(PointDistance(a, c, d), PointDistance(b, c, d)), Math.Min(PointDistance(c, a, b), PointDistance(d, a, b)));
        }
    }
}

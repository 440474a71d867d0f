/*
 * Stand-in for Unity's 2D physics on axis-aligned boxes. BoxCollider2D and CapsuleCollider2D
 * (bounds from the transform, offset, size and scale) take part while enabled and active in the
 * scene. Raycast, BoxCast and BoxCastAll filter by layer mask; a ray that starts inside a box hits
 * it at its origin, as in Unity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Vector2 offset;
        public Vector2 size = Vector2.one;

        public Collider2D()
        {
            all.Add(this);
        }

        /// <summary>The world box around the collider's four corners.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 4; i++)
                {
                    var corner = new Vector2(offset.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f), offset.y + size.y * (i < 2 ? -0.5f : 0.5f));
                    Vector2 p = transform.TransformPoint(corner);
                    min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                    max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        private static IEnumerable<Collider2D> Live(int layerMask)
        {
            all.RemoveAll(c => c.destroyed);
            return all.Where(c => c.enabled && c.gameObject.live && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        private static List<Collider2D> all { get { return Collider2D.all; } }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            direction = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in Live(layerMask))
            {
                Bounds b = c.bounds;
                float near = 0, far = distance + 1e-4f;
                if (!Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far)
                    || !Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far)
                    || near >= best.distance)
                {
                    continue;
                }
                best = new RaycastHit2D { collider = c, distance = near, point = origin + direction * near };
            }
            return best;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            var hits = BoxCastAll(origin, size, angle, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        /// <summary>The colliders that the box overlaps on its way, nearest to origin first.</summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            double rad = angle * Math.PI / 180;
            float c = (float)Math.Abs(Math.Cos(rad)), s = (float)Math.Abs(Math.Sin(rad));
            // A rotated box is swapped for the axis-aligned box around it, so it covers more than
            // the rotated box Unity casts.
            Vector2 half = new Vector2(size.x * c + size.y * s, size.x * s + size.y * c) / 2;
            // With the default infinite distance only the start box is tested, while Unity sweeps
            // without limit.
            Vector2 end = origin + direction.normalized * (float.IsInfinity(distance) ? 0 : distance);
            Vector2 min = new Vector2(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y)) - half;
            Vector2 max = new Vector2(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y)) + half;
            var hits = new List<RaycastHit2D>();
            foreach (var col in Live(layerMask))
            {
                Bounds b = col.bounds;
                Vector2 lo = new Vector2(Math.Max(min.x, b.min.x), Math.Max(min.y, b.min.y));
                Vector2 hi = new Vector2(Math.Min(max.x, b.max.x), Math.Min(max.y, b.max.y));
                if (lo.x <= hi.x && lo.y <= hi.y)
                {
                    Vector2 point = (lo + hi) / 2;
                    // Point is the middle of the overlap with the swept area and distance runs
                    // from origin to it, not the contact point and travel distance that Unity
                    // reports.
                    hits.Add(new RaycastHit2D { collider = col, point = point, distance = (point - origin).magnitude });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}

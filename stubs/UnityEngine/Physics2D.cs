// Stand-in for Unity's Physics2D: the gravity, and queries: rays against the lines of edge colliders, circles against collider positions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return RaycastAll(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Unity tests rays against every kind of 2D collider. Here only edge colliders can be
            // hit, so box and circle colliders are never hit.
            foreach (EdgeCollider2D edge in Engine.FindObjects(typeof(EdgeCollider2D), false).Cast<EdgeCollider2D>())
            {
                if (!edge.enabled || (layerMask & (1 << edge.gameObject.layer)) == 0)
                    continue;
                RaycastHit2D best = new RaycastHit2D();
                best.distance = Mathf.Infinity;
                // the ray in the edge's local space: a point's place along it stays the same
                Vector2 localOrigin = edge.transform.InverseTransformPoint(origin);
                Vector2 localDir = (Vector2)edge.transform.InverseTransformPoint(origin + dir) - localOrigin;
                for (int i = 0; i + 1 < edge.points.Length; i++)
                {
                    float t;
                    if (Intersect(localOrigin, localDir, edge.points[i] + edge.offset, edge.points[i + 1] + edge.offset, out t) && t <= distance && t < best.distance)
                    {
                        best.collider = edge;
                        best.distance = t;
                        best.point = origin + dir * t;
                    }
                }
                if (best.collider != null)
                    hits.Add(best);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Intersect(Vector2 origin, Vector2 dir, Vector2 a, Vector2 b, out float t)
        {
            t = 0;
            Vector2 s = b - a;
            float denom = dir.x * s.y - dir.y * s.x;
            if (Mathf.Abs(denom) < 1e-9f)
                return false;
            Vector2 d = a - origin;
            t = (d.x * s.y - d.y * s.x) / denom;
            float u = (d.x * dir.y - d.y * dir.x) / denom;
            return t >= 0 && u >= 0 && u <= 1;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return OverlapCircleAll(point, radius, DefaultRaycastLayers);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            // Unity tests each collider's shape, so a large collider whose centre lies outside the
            // radius is found there, but here it is not.
            return Engine.FindObjects(typeof(Collider2D), false).Cast<Collider2D>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Vector2.Distance(c.transform.position, point) <= radius)
                .ToArray();
        }
    }
}

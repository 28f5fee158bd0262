// Stand-in for the Triangle.NET library's triangulator (internal to the stand-in): ear clipping of each outline, with the holes
// inside it joined to it by bridge edges. It covers the same area as a constrained triangulation, with other triangle shapes.
using System;
using System.Collections.Generic;
using TriangleNet.Geometry;
using TriangleNet.Topology;

namespace TriangleNet.Meshing
{
    internal static class EarClipping
    {
        public static List<Triangle> Triangulate(List<Contour> outlines, List<Contour> holes)
        {
            var triangles = new List<Triangle>();
            var holeRings = new List<List<Vertex>>();
            foreach (var hole in holes)
            {
                var ring = Ring(hole, false);
                if (ring.Count >= 3) holeRings.Add(ring);
            }
            foreach (var outline in outlines)
            {
                var ring = Ring(outline, true);
                if (ring.Count < 3) continue;
                var inside = holeRings.FindAll(h => Contains(ring, h[0]));
                // Holes are joined from the one reaching furthest right, so each bridge crosses no later hole.
                inside.Sort((h1, h2) => MaxX(h2).CompareTo(MaxX(h1)));
                foreach (var hole in inside)
                    ring = Bridge(ring, hole);
                Clip(ring, triangles);
            }
            return triangles;
        }

        // The contour's points without repeats, counterclockwise for an outline and clockwise for a hole.
        static List<Vertex> Ring(Contour contour, bool counterClockwise)
        {
            var ring = new List<Vertex>();
            foreach (var v in contour.Points)
            {
                if (ring.Count == 0 || !Same(ring[ring.Count - 1], v)) ring.Add(v);
            }
            if (ring.Count > 1 && Same(ring[0], ring[ring.Count - 1])) ring.RemoveAt(ring.Count - 1);
            if (SignedArea(ring) > 0 != counterClockwise) ring.Reverse();
            return ring;
        }

        static bool Same(Vertex a, Vertex b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        static double SignedArea(List<Vertex> ring)
        {
            double area = 0;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                area += (ring[j].X - ring[i].X) * (ring[j].Y + ring[i].Y);
            return area / 2;
        }

        static double MaxX(List<Vertex> ring)
        {
            double max = double.MinValue;
            foreach (var v in ring) max = Math.Max(max, v.X);
            return max;
        }

        static double Cross(Vertex o, Vertex a, Vertex b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        static bool Contains(List<Vertex> ring, Vertex p)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                Vertex a = ring[i], b = ring[j];
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        static bool InTriangle(Vertex a, Vertex b, Vertex c, Vertex p)
        {
            return Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0;
        }

        // Joins the hole to the ring through its rightmost point and a ring point that it can see.
        static List<Vertex> Bridge(List<Vertex> ring, List<Vertex> hole)
        {
            int m = 0;
            for (int i = 1; i < hole.Count; i++)
            {
                if (hole[i].X > hole[m].X) m = i;
            }
            var mp = hole[m];

            // The nearest ring edge that a ray to the right of the hole's point crosses.
            int best = -1;
            double bestX = double.MaxValue;
            for (int i = 0; i < ring.Count; i++)
            {
                Vertex a = ring[i], b = ring[(i + 1) % ring.Count];
                if ((a.Y > mp.Y) == (b.Y > mp.Y) && a.Y != mp.Y) continue;
                if (a.Y == b.Y) continue;
                double x = a.X + (mp.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
                if (x >= mp.X && x < bestX)
                {
                    bestX = x;
                    best = ring[i].X > ring[(i + 1) % ring.Count].X ? i : (i + 1) % ring.Count;
                }
            }
            if (best < 0) return ring;

            // A ring point inside the triangle from the hole's point to the crossing and that edge end would block the view:
            // the one closest in angle to the ray is taken then.
            var hit = new Vertex(bestX, mp.Y);
            var candidate = ring[best];
            double bestAngle = double.MaxValue;
            for (int i = 0; i < ring.Count; i++)
            {
                var p = ring[i];
                if (p == candidate || p.X < mp.X) continue;
                bool inside = Cross(mp, hit, candidate) >= 0
                    ? InTriangle(mp, hit, candidate, p)
                    : InTriangle(mp, candidate, hit, p);
                if (!inside) continue;
                double angle = Math.Abs(Math.Atan2(p.Y - mp.Y, p.X - mp.X));
                if (angle < bestAngle)
                {
                    bestAngle = angle;
                    best = i;
                }
            }

            var merged = new List<Vertex>(ring.Count + hole.Count + 2);
            for (int i = 0; i <= best; i++) merged.Add(ring[i]);
            for (int k = 0; k <= hole.Count; k++) merged.Add(hole[(m + k) % hole.Count]);
            merged.Add(ring[best]);
            for (int i = best + 1; i < ring.Count; i++) merged.Add(ring[i]);
            return merged;
        }

        // Cuts off convex corners that hold no other point until three are left.
        static void Clip(List<Vertex> ring, List<Triangle> triangles)
        {
            var points = new List<Vertex>(ring);
            int guard = 0;
            int i = 0;
            while (points.Count > 3 && guard < points.Count)
            {
                int n = points.Count;
                Vertex a = points[(i + n - 1) % n], b = points[i % n], c = points[(i + 1) % n];
                if (IsEar(points, a, b, c))
                {
                    if (Cross(a, b, c) > 0) triangles.Add(new Triangle(a, b, c));
                    points.RemoveAt(i % n);
                    guard = 0;
                    i = Math.Max(i - 1, 0);
                    continue;
                }
                i = (i + 1) % n;
                guard++;
            }
            if (points.Count == 3 && Cross(points[0], points[1], points[2]) > 0)
                triangles.Add(new Triangle(points[0], points[1], points[2]));
        }

        static bool IsEar(List<Vertex> points, Vertex a, Vertex b, Vertex c)
        {
            double cross = Cross(a, b, c);
            if (cross < 0) return false;
            // A corner on a straight line is dropped without a triangle.
            if (cross == 0) return true;
            foreach (var p in points)
            {
                if (p == a || p == b || p == c || Same(p, a) || Same(p, b) || Same(p, c)) continue;
                if (InTriangle(a, b, c, p)) return false;
            }
            return true;
        }
    }
}

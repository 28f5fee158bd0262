using System.Collections.Generic;
using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// Splits a simple polygon into convex pieces (Hertel-Mehlhorn: ear-clipping triangles, then
    /// each diagonal dropped where the two pieces beside it stay convex together).
    /// </summary>
    public static class PolygonPartition
    {
        /// <summary>
        /// The polygon's points are read in the XZ plane, in either winding; each piece is added to
        /// result counter-clockwise (seen from above, +Y), with the polygon's own points.
        /// </summary>
        public static void ConvexPartition_HM_V3XZ(IReadOnlyList<Vector3> polygon, List<List<Vector3>> result)
        {
            var count = polygon.Count;
            if (count < 3)
            {
                return;
            }
            var ring = new List<int>(count);
            var area = 0f;
            for (var i = 0; i < count; i++)
            {
                ring.Add(i);
                area += Cross(Vector3.zero, polygon[i], polygon[(i + 1) % count]);
            }
            if (area < 0f)
            {
                ring.Reverse();
            }

            var pieces = new List<List<int>>();
            while (ring.Count > 3)
            {
                var ear = -1;
                for (var i = 0; i < ring.Count && ear < 0; i++)
                {
                    if (IsEar(polygon, ring, i))
                    {
                        ear = i;
                    }
                }
                // A polygon that is not simple has no ear left; what remains is cut as it is.
                ear = ear < 0 ? 0 : ear;
                pieces.Add(new List<int> { ring[(ear + ring.Count - 1) % ring.Count], ring[ear], ring[(ear + 1) % ring.Count] });
                ring.RemoveAt(ear);
            }
            pieces.Add(ring);

            for (var merged = true; merged;)
            {
                merged = false;
                for (var a = 0; a < pieces.Count && !merged; a++)
                {
                    for (var b = a + 1; b < pieces.Count && !merged; b++)
                    {
                        var union = Merge(polygon, pieces[a], pieces[b]);
                        if (union != null)
                        {
                            pieces[a] = union;
                            pieces.RemoveAt(b);
                            merged = true;
                        }
                    }
                }
            }

            foreach (var piece in pieces)
            {
                var points = new List<Vector3>(piece.Count);
                foreach (var index in piece)
                {
                    points.Add(polygon[index]);
                }
                result.Add(points);
            }
        }

        /// <summary>
        /// Twice the signed area of the triangle a-b-c in XZ; positive when counter-clockwise.
        /// </summary>
        private static float Cross(Vector3 a, Vector3 b, Vector3 c)
        {
            return (b.x - a.x) * (c.z - a.z) - (b.z - a.z) * (c.x - a.x);
        }

        private static bool IsEar(IReadOnlyList<Vector3> polygon, List<int> ring, int i)
        {
            var prev = polygon[ring[(i + ring.Count - 1) % ring.Count]];
            var cur = polygon[ring[i]];
            var next = polygon[ring[(i + 1) % ring.Count]];
            if (Cross(prev, cur, next) <= 0f)
            {
                return false;
            }
            for (var j = 0; j < ring.Count; j++)
            {
                var p = polygon[ring[j]];
                if (j == i || p == prev || p == cur || p == next)
                {
                    continue;
                }
                if (Cross(prev, cur, p) >= 0f && Cross(cur, next, p) >= 0f && Cross(next, prev, p) >= 0f)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The two pieces as one, when they share an edge and the union is convex; else null.
        /// </summary>
        private static List<int> Merge(IReadOnlyList<Vector3> polygon, List<int> first, List<int> second)
        {
            for (var i = 0; i < first.Count; i++)
            {
                var from = first[i];
                var to = first[(i + 1) % first.Count];
                var j = second.IndexOf(to);
                if (j < 0 || second[(j + 1) % second.Count] != from)
                {
                    continue;
                }
                var union = new List<int>(first.Count + second.Count - 2);
                for (var k = 0; k < first.Count; k++)
                {
                    union.Add(first[(i + 1 + k) % first.Count]);
                }
                for (var k = 2; k < second.Count; k++)
                {
                    union.Add(second[(j + k) % second.Count]);
                }
                for (var k = 0; k < union.Count; k++)
                {
                    var a = polygon[union[(k + union.Count - 1) % union.Count]];
                    if (Cross(a, polygon[union[k]], polygon[union[(k + 1) % union.Count]]) < 0f)
                    {
                        return null;
                    }
                }
                return union;
            }
            return null;
        }
    }
}

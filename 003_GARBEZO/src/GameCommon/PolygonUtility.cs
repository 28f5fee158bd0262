/*
 * Planar polygon helpers: a point-in-polygon test by ray crossing, point and circle tests against
 * polygon edges, nearest-edge and segment-distance queries, winding detection and reversal,
 * self-intersection and convexity checks, and moving vertices along corner bisectors. The Vector3
 * overloads work on the XZ plane, with Y ignored by the inside test, and the Vector2 overloads use
 * XY. The circle tests combine IsPointInPolygon with GetNearestEdge, which calls DistanceToSegment
 * for each edge including the closing one. Orientation, validity and offset code share the private
 * CrossProduct, where a positive value means a counterclockwise turn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCommon
{
    static public class PolygonUtility
    {
        /// <summary>
        // // 使用XZ平面,Y为高度可以直接表示平面上的投影,Y不需要参与计算
        /// </summary>
        static public bool IsPointInPolygon(Vector3 point, IReadOnlyList<Vector3> polygon)
        {
            // Fewer than three vertices cannot enclose area, so null or degenerate input is
            // treated as outside.
            if ((polygon == null) || (polygon.Count < 3)) { return false; }

            float x = point.x, z = point.z;
            int pointCount = polygon.Count;
            bool result = false;
            // Even-odd ray casting. j trails i, so each edge [j, i] is visited once, including the
            // closing edge from the last vertex to the first. Each crossing of the horizontal line
            // through the point that lies left of the point flips result. Example: for the square
            // (0,0),(2,0),(2,2),(0,2) and point (1,1), only the edges at x=2 and x=0 straddle z=1.
            // The x=2 edge is skipped, and the x=0 edge crosses at 0 < 1, so result ends true.
            for (int i = 0, j = pointCount - 1; i < pointCount; j = i++)
            {
                // The straddle test below is strict on one side and inclusive on the other. A
                // vertex lying exactly on the line is therefore counted for only one of its two
                // edges, which avoids a double flip.
                var pi = polygon[i];
                var pj = polygon[j];
                // 检查点所在的直线是否和边[j, i] 是否相交
                if (((pi.z < z) && (pj.z >= z)) || ((pj.z < z) && (pi.z >= z)))
                {
                    // Edges lying wholly to the right of the point cannot cross left of it, so
                    // they are skipped. The straddle test also guarantees pj.z != pi.z, so the
                    // division never divides by zero.
                    if (pi.x <= x || pj.x <= x)
                    {
                        // 计算经过点且平行于x轴的直线与边[j, i]的交点，与point.x进行比较
                        result ^= (pi.x + (z - pi.z) / (pj.z - pi.z) * (pj.x - pi.x) < x);
                    }
                }
            }
            return result;
        }

        // 使用XY平面,Z为高度可以直接表示平面上的投影,Z不需要参与计算
        static public bool IsPointInPolygon(Vector2 point, IReadOnlyList<Vector2> polygon)
        {
            // Same even-odd algorithm as the XZ overload, with y in place of z.
            if ((polygon == null) || (polygon.Count < 3)) { return false; }

            float x = point.x, y = point.y;
            int pointCount = polygon.Count;
            bool result = false;
            for (int i = 0, j = pointCount - 1; i < pointCount; j = i++)
            {
                var pi = polygon[i];
                var pj = polygon[j];
                // 检查点所在的直线是否和边[j, i] 是否相交
                if (((pi.y < y) && (pj.y >= y)) || ((pj.y < y) && (pi.y >= y)))
                {
                    if (pi.x <= x || pj.x <= x)
                    {
                        // 计算经过点且平行于x轴的直线与边[j, i]的交点，与point.x进行比较
                        result ^= (pi.x + (y - pi.y) / (pj.y - pi.y) * (pj.x - pi.x) < x);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// First the cross product must be within an absolute eps, which checks collinearity. Then
        /// the projection of test onto ab must fall within [0, |ab|²], so endpoints count as on the
        /// segment. Example: a(0,0), b(2,0), test(3,0) gives cross 0 and dot 6 &gt; sqLen 4, so
        /// false. test(1,0) gives dot 2 and returns true.
        /// </summary>
        static public bool IsPointOnSegment(Vector2 a, Vector2 b, Vector2 test, double eps = 1E-12)
        {
            double cross = (test.y - a.y) * (b.x - a.x) - (test.x - a.x) * (b.y - a.y);
            if (System.Math.Abs(cross) > eps)
            {
                return false;
            }
            // dot < 0 时，test不在这线段内
            double dot = (test.x - a.x) * (b.x - a.x) + (test.y - a.y) * (b.y - a.y);
            if (dot < 0)
            {
                return false;
            }
            double sqLen = (b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y);
            // A zero-length segment (a == b) never reports a point as on it, even a point equal to
            // a.
            if (sqLen == 0)
            {
                return false;
            }
            if (dot > sqLen)
            {
                return false;  // on extension, not segment
            }
            return true;
        }

        /// <summary>
        /// Inside only if the center is inside and the nearest edge is farther than radius, so
        /// touching an edge (distance == radius) is not inside. Edge distances from GetNearestEdge
        /// include Y, while the inside test ignores Y.
        /// </summary>
        static public bool IsCircleInPolygon(Vector3 center, float radius, IReadOnlyList<Vector3> polygon)
        {
            if (!IsPointInPolygon(center, polygon))
            {
                return false;
            }
            bool ret = GetNearestEdge(center, polygon, out var pi0, out var pi1, out var distance);
            if (!ret)
            {
                return false;
            }
            return distance > radius;
        }

        /// <summary>
        /// Also requires the center to be outside the hole and the hole's nearest edge to be
        /// farther than radius, so the circle must lie in the ring between the outer boundary and
        /// the hole.
        /// </summary>
        static public bool IsCircleInPolygon(Vector3 center, float radius, IReadOnlyList<Vector3> polygon, IReadOnlyList<Vector3> hole)
        {
            if (!IsPointInPolygon(center, polygon))
            {
                return false;
            }
            if (hole != null && IsPointInPolygon(center, hole))
            {
                return false;
            }
            bool ret = GetNearestEdge(center, polygon, out var pi0, out var pi1, out var distance);
            if (!ret)
            {
                return false;
            }
            if (distance <= radius)
            {
                return false;
            }
            // GetNearestEdge reads hole.Count without a null check, so a null hole returns here
            // once the earlier checks pass.
            if (hole == null) { return true; }
            ret = GetNearestEdge(center, hole, out pi0, out pi1, out distance);
            if (!ret)
            {
                return false;
            }
            return distance > radius;
        }

        /// <summary>
        /// True when the circle and polygon share area. Either the center is inside, and
        /// circleWithInPolygon then reports whether the whole circle fits under the same strict
        /// distance rule, or the center is outside but some edge lies within radius. In the outside
        /// case circleWithInPolygon stays false.
        /// </summary>
        static public bool IsCircleOverlapPolygon(Vector3 center, float radius, IReadOnlyList<Vector3> polygon, out bool circleWithInPolygon)
        {
            circleWithInPolygon = false;

            if (IsPointInPolygon(center, polygon))
            {
                GetNearestEdge(center, polygon, out var pi0, out var pi1, out var distance);
                circleWithInPolygon = distance > radius;
                return true;
            }

            // For an empty polygon GetNearestEdge returns false, so the result is false instead of
            // a comparison with float.MaxValue.
            bool ret = GetNearestEdge(center, polygon, out var pi2, out var pi3, out var d);
            return ret && d <= radius;
        }

        /// <summary>
        /// Clamps the projection of p onto the segment in the XZ plane. dot is the signed distance
        /// along the unit direction d, and it is compared against 0 and the segment length to pick
        /// an endpoint.
        /// </summary>
        static public Vector3 GetNearestPointOnSegment(Vector3 p, Vector3 start, Vector3 end)
        {
            var s = new Vector2(p.x - start.x, p.z - start.z);
            var d = new Vector2(end.x - start.x, end.z - start.z).normalized;
            float dot = Vector2.Dot(d, s);
            if (dot <= 0)
            {
                //start就是离p最近的点
                return start;
            }
            else if (dot >= Vector3.Distance(start, end))
            {
                //end就是离p最近的点
                return end;
            }
            else
            {
                var nearestPointDir = d * dot;
                // The interpolated point is built from X and Z only, with Y set to 0 rather than
                // taken from start or end.
                return new Vector3(start.x + nearestPointDir.x, 0, start.z + nearestPointDir.y);
            }
        }

        /// <summary>
        /// Scans every edge, including the wrap edge from the last point to the first. The strict
        /// &lt; keeps the earliest edge when distances tie. For an empty list distance stays
        /// float.MaxValue and false is returned. A single point forms a zero-length edge, so the
        /// distance is measured to that point.
        /// </summary>
        static public bool GetNearestEdge(Vector3 p, IReadOnlyList<Vector3> points, out int pointIndex0, out int pointIndex1, out float distance)
        {
            pointIndex0 = 0;
            pointIndex1 = 0;
            distance = float.MaxValue;
            for (int i = 0; i < points.Count; i++)
            {
                int nextIndex = (i + 1) % points.Count;
                var start = points[i];
                var end = points[nextIndex];
                var d = DistanceToSegment(p, start, end);
                if (d < distance)
                {
                    distance = d;
                    pointIndex0 = i;
                    pointIndex1 = nextIndex;
                }
            }
            return distance < float.MaxValue;
        }

        /// <summary>
        /// Projects p onto the segment's line with t = dot / |v|², returning the nearer endpoint
        /// when t would fall outside [0, 1]. Example: ls1 (0,0,0), ls2 (4,0,0), p (1,0,3) gives dot
        /// 4, sqrLen 16, t 0.25 and projection (1,0,0), so the distance is 3. A zero-length segment
        /// makes dot 0, so the first branch returns before any division.
        /// </summary>
        static public float DistanceToSegment(Vector3 p, Vector3 ls1, Vector3 ls2)
        {
            Vector3 v = ls2 - ls1;
            float dot = Vector3.Dot(p - ls1, v);
            if (dot <= 0) { return Vector3.Distance(p, ls1); }

            float sqrLen = Vector3.Dot(v, v);
            if (sqrLen <= dot) { return Vector3.Distance(p, ls2); }

            float t = dot / sqrLen;
            Vector3 projection = ls1 + t * v;
            return Vector3.Distance(p, projection);
        }

        /// <summary>
        /// Two-dimensional counterpart of the Vector3 overload, with the same clamping.
        /// </summary>
        static public float DistanceToSegment(Vector2 p, Vector2 ls1, Vector2 ls2)
        {
            Vector2 v = ls2 - ls1;
            float dot = Vector2.Dot(p - ls1, v);
            if (dot <= 0) { return Vector2.Distance(p, ls1); }

            float sqrLen = Vector2.Dot(v, v);
            if (sqrLen <= dot) { return Vector2.Distance(p, ls2); }

            float t = dot / sqrLen;
            Vector2 projection = ls1 + t * v;
            return Vector2.Distance(p, projection);
        }

        /// <summary>
        /// Sums the cross products of consecutive vertices, the shoelace sum, which is twice the
        /// signed area. Example: (0,0),(1,0),(0,1) sums 0 + 1 + 0 = 1, giving Counterclockwise. A
        /// zero sum, as for an empty list or all-collinear vertices, gives Unknown.
        /// </summary>
        static public PolygonOrientation GetPolygonOrientation(IReadOnlyList<Vector2> points)
        {
            float sum = 0;
            for (int i = 0; i < points.Count; i++)
            {
                int next = (i + 1) % points.Count;
                sum += CrossProduct(points[i], points[next]);
            }

            return sum > 0 ? PolygonOrientation.Counterclockwise :
                   sum < 0 ? PolygonOrientation.Clockwise :
                             PolygonOrientation.Unknown;
        }

        /// <summary>
        /// Reverses the list in place when its winding differs from the requested one. Reversal
        /// flips the sign of the shoelace sum.
        /// </summary>
        static public void SetPolygonOrientation(List<Vector2> points, PolygonOrientation orientation)
        {
            if (GetPolygonOrientation(points) != orientation)
            {
                points.Reverse();
            }
        }

        /// <summary>
        /// Array version of the same in-place reversal.
        /// </summary>
        static public void SetPolygonOrientation(Vector2[] points, PolygonOrientation orientation)
        {
            if (GetPolygonOrientation(points) != orientation)
            {
                System.Array.Reverse(points);
            }
        }

        /// <summary>
        /// Both products must be strictly negative, meaning each segment's endpoints lie on
        /// opposite sides of the other segment's line. A shared endpoint, an endpoint on the other
        /// segment, or collinear overlap yields a zero product and returns false.
        /// </summary>
        static public bool IsSegmentIntersectStrictly(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            Vector2 ab = b - a;
            Vector2 cd = d - c;

            float crossAC = CrossProduct(ab, c - a);
            float crossAD = CrossProduct(ab, d - a);
            // 如果两个叉积同号，说明c和d在线段ab的同一侧，没有交点
            if (crossAC * crossAD >= 0)
            {
                return false;
            }

            float crossCA = CrossProduct(cd, a - c);
            float crossCB = CrossProduct(cd, b - c);
            // 如果两个叉积同号，说明a和b在线段cd的同一侧，没有交点
            if (crossCA * crossCB >= 0)
            {
                return false;
            }

            return true;
        }

        // 判断多边形是否合法
        static public bool IsValidPolygon(IReadOnlyList<Vector2> points)
        {
            if (points == null || points.Count <= 2)
            {
                return false;
            }

            // Compares edge [i, i+1] with every edge starting at j >= i + 2, which skips the
            // adjacent next edge. The first edge and the closing edge share vertex 0, and a shared
            // vertex is not a strict crossing, so that pair never fails. Any strict crossing means
            // the polygon intersects itself.
            for (int i = 0; i < points.Count; i++)
            {
                int nextIndex = i + 1;
                if (nextIndex == points.Count)
                {
                    nextIndex = 0;
                }

                // 遍历+遍历
                for (int j = i + 2; j < points.Count; j++)
                {
                    int jNextIndex = j + 1;
                    if (jNextIndex == points.Count)
                    {
                        jNextIndex = 0;
                    }

                    if (IsSegmentIntersectStrictly(points[i], points[nextIndex], points[j], points[jNextIndex]))
                    {
                        return false;
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Takes the turn at each vertex as the cross product of the incoming and outgoing edges. A
        /// sign change between consecutive vertices means both left and right turns occur. A zero
        /// cross product is stored as the sign, so it cannot trigger the change test at the
        /// following vertex.
        /// </summary>
        static public bool IsConcavePolygon(IReadOnlyList<Vector2> points)
        {
            float? sign = null;
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 a = i == 0 ? points[points.Count - 1] : points[i - 1];
                Vector2 b = points[i];
                Vector2 c = i == points.Count - 1 ? points[0] : points[i + 1];
                float cross = CrossProduct(b - a, c - b);
                if (sign.HasValue && sign.Value * cross < 0)
                {
                    return true; // 检测到方向变化，多边形是凹的
                }
                sign = cross;
            }
            return false; // 所有顶点的叉积符号相同，多边形是凸的
        }

        /// <summary>
        /// Moves each vertex along the bisector of the left-hand normals of its two edges and
        /// appends the result to outPolygon without clearing it. Dividing by sqrt((1 + n0·n1) / 2),
        /// the cosine of half the turn, keeps both shifted edges at distance offset. Example: at a
        /// right-angle corner n0·n1 = 0, so the vertex moves offset × 1.414. With counterclockwise
        /// winding the left normals point inward, so a positive offset shrinks the polygon.
        /// </summary>
        static public void ScalePolygon(IReadOnlyList<Vector2> inPolygon, float offset, List<Vector2> outPolygon)
        {
            int n = inPolygon.Count;
            for (int i = 0; i < n; ++i)
            {
                int prev = (i + n - 1) % n;
                int curr = (i + 0) % n;
                int next = (i + 1) % n;

                Vector2 e0 = (inPolygon[next] - inPolygon[curr]).normalized;
                Vector2 n0 = new Vector2(-e0.y, e0.x);

                Vector2 e1 = (inPolygon[curr] - inPolygon[prev]).normalized;
                Vector2 n1 = new Vector2(-e1.y, e1.x);

                Vector2 bisector = (n0 + n1).normalized;
                float tempOffset = offset / Mathf.Sqrt((1 + Vector2.Dot(n0, n1)) / 2);
                outPolygon.Add(inPolygon[curr] + bisector * tempOffset);
            }
        }

        /// <summary>
        /// In-place version of the same bisector offset. polygon[i] is overwritten inside the loop,
        /// so prevPoint carries each vertex's original position forward, and firstPoint keeps the
        /// original first vertex for the closing edge.
        /// </summary>
        static public void ScalePolygon(IList<Vector2> polygon, float offset)
        {
            if (polygon == null || polygon.Count < 3)
            {
                return;
            }

            Vector2 firstPoint = polygon[0];
            Vector2 prevPoint = firstPoint;
            // Seeds the normal of the closing edge, from the last vertex to the first, which
            // vertex 0 uses as its incoming edge.
            Vector2 prevDirection = (prevPoint - polygon[^1]).normalized;
            Vector2 prevNormal = new(-prevDirection.y, prevDirection.x);

            for (int i = 0, polygonCount = polygon.Count; i < polygonCount; ++i)
            {
                int next = (i + 1) % polygonCount;
                Vector2 point = next == 0 ? firstPoint : polygon[next];
                Vector2 direction = (point - prevPoint).normalized;
                Vector2 normal = new(-direction.y, direction.x);

                Vector2 bisector = (normal + prevNormal).normalized;
                float tempOffset = offset / Mathf.Sqrt((1 + Vector2.Dot(normal, prevNormal)) / 2);

                Vector2 nextPoint = prevPoint + bisector * tempOffset;
                polygon[i] = nextPoint;

                prevPoint = point;
                prevNormal = normal;
            }
        }

        /// <summary>
        /// 移除共线点，将共线点直接移除无法起到缩小多边形的效果，请保证输入的多边形是没有共线点的
        /// </summary>
        /// <param name="polygon"></param>
        static public void RemoveCollinearPoints(IList<Vector2> polygon)
        {
            if (polygon == null || polygon.Count < 3)
            {
                return;
            }

            int i = 0;
            // n is read on every pass because RemoveAt shrinks the list. After a removal i stays
            // put, so the element that moved into index i is tested against its new neighbours.
            while (i < polygon.Count)
            {
                var n = polygon.Count;
                var p1 = polygon[(i - 1 + n) % n];
                var p2 = polygon[i];
                var p3 = polygon[(i + 1) % n];
                if (ArePointsCollinear(p1, p2, p3))
                {
                    polygon.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Collinear when the cross product of p1→p2 and p1→p3 is approximately zero by
        /// Mathf.Approximately.
        /// </summary>
        static public bool ArePointsCollinear(Vector2 p1, Vector2 p2, Vector2 p3)
        {
            Vector2 v1 = p2 - p1;
            Vector2 v2 = p3 - p1;
            return Mathf.Approximately(CrossProduct(v1, v2), 0);
        }
        
        /// <summary>
        /// The z component of the 3D cross product, positive when b lies counterclockwise from a.
        /// </summary>
        static float CrossProduct(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }
    }
}

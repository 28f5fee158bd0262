/*
 * Keeps a process-wide list of enabled PolygonResponseCollider components and finds the one that
 * contains a ground-plane point. GetResponseCollider walks them in registration order, runs the
 * circle test and then PosInPolygon3, and returns the first hit or null. The three static tests
 * all treat the points as a closed polygon whose last vertex joins the first, and they return
 * false for null or empty input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.UI
{
    /// <summary>
    /// Polygon 相应管理
    /// </summary>
    public class PolygonResponseMgr
    {
        /// <summary>
        /// Registration order decides which collider wins when several overlap.
        /// </summary>
        private List<PolygonResponseCollider> mPolygonResponseCollider = new List<PolygonResponseCollider>();
        public PolygonResponseCollider GetResponseCollider(Vector2 worldPos)
        {
            foreach (PolygonResponseCollider polygonResponse in mPolygonResponseCollider)
            {
                if (polygonResponse.FastCheckCollision(worldPos))
                {
                    var polygonPoints = polygonResponse.GetPolygon();
                    if (polygonPoints != null
                        && PosInPolygon3(worldPos, polygonPoints))
                    {
                        return polygonResponse;
                    }
                }
            }

            return null;
        }

        public void RegisterResponseCollider(PolygonResponseCollider collider)
        {
            if (!mPolygonResponseCollider.Contains(collider))
            {
                mPolygonResponseCollider.Add(collider);
            }
        }

        public void UnregisterResponseCollider(PolygonResponseCollider collider)
        {
            mPolygonResponseCollider.Remove(collider);
        }

        /// <summary>
        /// Eagerly created instance shared by every collider's OnEnable and OnDisable.
        /// </summary>
        static private readonly PolygonResponseMgr mInstance = new PolygonResponseMgr();
        static public PolygonResponseMgr GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// 射线法
        /// </summary>
        /// <param name="checkPoint"></param>
        /// <param name="polygonPoints"></param>
        /// <returns></returns>
        static public bool PosInPolygon(Vector2 checkPoint, Vector2[] polygonPoints)
        {
            if (polygonPoints == null
                || polygonPoints.Length == 0)
            {
                return false;
            }
            int i, j;
            int c = 0;
            // j trails i, so each pass tests the edge from vertex j to vertex i, starting with
            // last to first. An edge counts when it straddles the point's y and its crossing lies
            // to the right; straddling edges never have equal y, so the division has a nonzero
            // divisor.
            for (i = 0, j = polygonPoints.Length - 1; i < polygonPoints.Length; j = i++)
            {
                if (((polygonPoints[i].y > checkPoint.y) != (polygonPoints[j].y > checkPoint.y))
                    && (checkPoint.x < (polygonPoints[j].x - polygonPoints[i].x) * (checkPoint.y - polygonPoints[i].y) / (polygonPoints[j].y - polygonPoints[i].y) + polygonPoints[i].x))
                {
                    // For the square (0,0), (2,0), (2,2), (0,2) and the point (1,1), only the edge
                    // at x=2 counts, so c is 1 and the point is inside.
                    c = 1 + c;
                }
            }
            // 当c为偶数的时候是外部点,反之为内部点。
            if ((c & 0x1) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 射线法
        /// </summary>
        /// <param name="checkPoint"></param>
        /// <param name="polygonPoints"></param>
        /// <returns></returns>
        static public bool PosInPolygon2(Vector2 checkPoint, Vector2[] polygonPoints)
        {
            if (polygonPoints == null
                || polygonPoints.Length == 0)
            {
                return false;
            }

            int nCross = 0;
            int i;
            double x;//线段上与射线 Y 坐标相同的点的 X 坐标
            Vector2 p1, p2;
            int count = polygonPoints.Length;
            p1 = polygonPoints[0];
            for (i = 1; i <= count; i++)
            {
                p2 = polygonPoints[i % count];

                // An edge counts when the point's y is in its range with the lower end excluded
                // and the point is not right of both endpoints; excluding one end keeps a shared
                // vertex from counting twice.
                if (checkPoint.y > Math.Min(p1.y, p2.y) && checkPoint.y <= Math.Max(p1.y, p2.y) && checkPoint.x <= Math.Max(p1.x, p2.x))
                {
                    // Horizontal edges are skipped; edges whose x ends are within 0.001 count
                    // without comparing against x.
                    if (p1.y < p2.y || p1.y > p2.y)
                    {
                        x = (checkPoint.y - p1.y) * (p2.x - p1.x) / (p2.y - p1.y) + p1.x;
                        if (Math.Abs(p1.x - p2.x) < 0.001f || checkPoint.x <= x)
                        {
                            nCross++;
                        }
                    }
                }
                p1 = p2;
            }
            // 当nCross为偶数的时候是外部点,反之为内部点。
            if (nCross % 2 == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 回转数法
        /// </summary>
        /// <param name="checkPoint"></param>
        /// <param name="polygonPoints"></param>
        /// <returns></returns>
        static public bool PosInPolygon3(Vector2 checkPoint, Vector2[] polygonPoints)
        {
            if (polygonPoints == null
                || polygonPoints.Length == 0)
            {
                return false;
            }

            bool isInPolygon = false;
            int length = polygonPoints.Length;
            Vector2 a, b;
            int i = 0, j = length - 1;

            for (; i < length; i++)
            {
                a = polygonPoints[i];
                b = polygonPoints[j];

                // Toggles once for each edge that crosses the ray toward +x. Each y range includes
                // the lower end and excludes the upper, and a cross-product sign decides the side,
                // so no division is needed. An upward edge toggles when the point is left of a to
                // b, a downward edge when it is right.
                if (checkPoint.y < b.y)
                { //p.y 在区间之外
                    if (a.y <= checkPoint.y)
                        //区间边的端点
                        if ((checkPoint.y - a.y) * (b.x - a.x) > (checkPoint.x - a.x) * (b.y - a.y))
                            isInPolygon = !isInPolygon; //射线从左到右穿过线段
                }
                else if (checkPoint.y < a.y)//区间边的端点
                    if ((checkPoint.y - a.y) * (b.x - a.x) < (checkPoint.x - a.x) * (b.y - a.y))
                        isInPolygon = !isInPolygon;//射线从左到右穿过线段
                // Moves j to this vertex so the next edge starts here.
                j = i;
            }

            // With the same square, only the edge from (2,2) to (2,0) toggles, so (1,1) is
            // reported inside.
            return isInPolygon;
        }
    }
}

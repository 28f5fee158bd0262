/*
 * Tests points, circles and rotated rectangles against an annular sector on a 2D plane. The sector
 * is given by a center, inner and outer radius, opening angle in degrees, and a heading
 * eulerAngleY. Circles and rectangles are reduced to sampled boundary points and count as hitting
 * when any sample passes IsPointInSector. That method checks the distance band first and then the
 * angular range. Every public test first rejects invalid sector parameters through
 * CheckSectorValid.
 */
using System;
using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// 扇形半径，就是扇形圆心到圆弧上一点的距离
    /// </summary>
    static public class SectorUtility
    {
        #region 规则矩形碰撞

        /// <summary>
        /// Valid only when 0 &lt;= innerRadius &lt; outerRadius and angle &gt; 0. An innerRadius of
        /// 0 gives a sector with no hole.
        /// </summary>
        static public bool CheckSectorValid(Vector2 sectorPos, float innerRadius, float outerRadius, float angle)
        {
            // 确保 innerRadius 和 outerRadius 是有效值
            if (innerRadius < 0)
            {
                return false;
            }
            if (outerRadius <= innerRadius)
            {
                return false;
            }
            if (angle <= 0)
            {
                return false;
            }
            return true;
        }

        static public bool IsRectInSector(Vector2 sectorPos, float innerRadius, float outerRadius, float angle, float eulerAngleY, Vector2 rectPos, Vector2 rectSize, float rectEulerAngleY)
        {
            if (!CheckSectorValid(sectorPos, innerRadius, outerRadius, angle))
            {
                return false;
            }

            // Ten samples per side, 40 points in all. The result depends on these boundary samples
            // only.
            Vector2[] points = GetPointsOfRect(rectPos, rectSize, rectEulerAngleY, 10);

            // 检查矩形的采样点是否在扇形内
            return IsAnyPointInSector(sectorPos, innerRadius, outerRadius, angle, eulerAngleY, points);
        }

        static public bool IsCircleInSector(Vector2 sectorPos, float innerRadius, float outerRadius, float angle, float eulerAngleY, Vector2 circlePos, float circleRadius)
        {
            if (!CheckSectorValid(sectorPos, innerRadius, outerRadius, angle))
            {
                return false;
            }
            // 36 samples, one every 10° around the circle boundary.
            Vector2[] points = GetPointsOfCircle(circlePos, circleRadius, 36);
            return IsAnyPointInSector(sectorPos, innerRadius, outerRadius, angle, eulerAngleY, points);
        }

        static public bool IsAnyPointInSector(Vector2 sectorPos, float innerRadius, float outerRadius, float angle, float eulerAngleY, Vector2[] points)
        {
            if (!CheckSectorValid(sectorPos, innerRadius, outerRadius, angle))
            {
                return false;
            }
            foreach (Vector2 point in points)
            {
                if (IsPointInSector(sectorPos, innerRadius, outerRadius, angle, eulerAngleY, point))
                {
                    return true;
                }
            }
            return false;
        }

        static public bool IsPointInSector(Vector2 sectorPos, float innerRadius, float outerRadius, float angle, float eulerAngleY, Vector2 point)
        {
            if (!CheckSectorValid(sectorPos, innerRadius, outerRadius, angle))
            {
                return false;
            }

            float distanceSq = (sectorPos - point).sqrMagnitude;
            // Both radii are inclusive, so a point exactly at innerRadius or outerRadius passes.
            if (distanceSq < innerRadius * innerRadius || distanceSq > outerRadius * outerRadius)
            {
                return false;
            }

            // Validity was checked before this modulo, so angle 360 becomes 0 and start equals
            // end. The else branch below then accepts every direction, covering the full circle.
            angle %= 360;
            eulerAngleY %= 360;
            eulerAngleY = eulerAngleY >= 0 ? eulerAngleY : eulerAngleY + 360;
            //计算起始射线和结束射线
            float disToStartAngle = (((-angle / 2) - 90) + eulerAngleY) % 360;
            disToStartAngle = disToStartAngle > 0 ? disToStartAngle : disToStartAngle + 360;
            float disToEndAngle = (((angle / 2) - 90) + eulerAngleY) % 360;
            disToEndAngle = disToEndAngle > 0 ? disToEndAngle : disToEndAngle + 360;

            // 计算与扇形XZ平面中与X+方向垂直的射线之间的夹角
            float segmentDisAngle = Vector2.SignedAngle(point - sectorPos, new Vector2(1, 0));
            segmentDisAngle = segmentDisAngle > 0 ? segmentDisAngle : segmentDisAngle + 360; // 将角度转换为0至360度范围

            // When the range wraps past 0/360, end is below start and the test becomes an OR.
            // Example: eulerAngleY 90 and angle 90 give a start of 315 and an end of 45. A point
            // along +x maps to 360 and passes.
            if (disToEndAngle > disToStartAngle)
            {
                return segmentDisAngle >= disToStartAngle && segmentDisAngle <= disToEndAngle;
            }
            else
            {
                return segmentDisAngle >= disToStartAngle || segmentDisAngle <= disToEndAngle;
            }
        }

        static public Vector2[] GetPointsOfRect(Vector2 rectPos, Vector2 rectSize, float rectEulerAngleY, int subdividePerSide)
        {
            // At least one sample per side.
            subdividePerSide = Math.Max(subdividePerSide, 1);

            // 计算矩形的四个顶点
            Vector3[] rectVertices = MathUtility.CalcRectVertex(rectSize, Matrix4x4.Rotate(Quaternion.Euler(0, rectEulerAngleY, 0)));

            Vector2[] points = new Vector2[4 * subdividePerSide];

            for (int i = 0; i < 4 * subdividePerSide; i++)
            {
                // a picks the side, and factor steps from that side's start vertex toward vertex
                // (a+1)%4, excluding the end vertex, which is the next side's first sample.
                // Example with 10 per side: i = 23 gives side 2 and factor 0.3.
                int a = i / subdividePerSide;
                int b = (a + 1) % 4;
                Vector3 startToPos = rectVertices[a];
                Vector3 endToPos = rectVertices[b];
                float factor = (1f * (i % subdividePerSide)) / subdividePerSide;
                Vector3 dir = endToPos - startToPos;
                Vector3 sampleToPos = startToPos + factor * dir;
                // The rotated vertex's X and Z become the 2D x and y, offset by rectPos.
                points[i] = new Vector2(rectPos.x + sampleToPos.x, rectPos.y + sampleToPos.z);
            }
            return points;
        }

        static public Vector2[] GetPointsOfCircle(Vector2 center, float radius, int subdivide)
        {
            // At least 18 samples.
            subdivide = Math.Max(subdivide, 18);

            float circleRad = 360 * Mathf.Deg2Rad;
            float partRad = circleRad / subdivide;
            Vector2[] points = new Vector2[subdivide];
            for (int i = 0; i < subdivide; i++)
            {
                // Angles start at 2π and decrease, so the samples run clockwise starting on +x.
                float rad = circleRad - partRad * i;
                float x = radius * Mathf.Cos(rad);
                float y = radius * Mathf.Sin(rad);
                points[i] = new Vector2(center.x + x, center.y + y);
            }
            return points;
        }
        #endregion
    }
}

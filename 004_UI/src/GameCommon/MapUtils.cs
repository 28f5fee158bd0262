/*
 * Geometry helpers for placing round objects on the XZ plane: an integer-scaled distance test, and
 * generators that yield candidate centers for circles of a given radius around a point.
 * EnumeratePosAround splits a range into concentric rings and hands each ring to
 * EnumeratePosAroundOnRing or EnumeratePosAroundOnSquare. CalcCircumscribedPlaceVars supplies the
 * angular spacing on a ring. Every yielded position keeps the center's y. The generators are lazy;
 * in random mode, pooled index lists are shuffled so rings and positions come out in random order.
 */
using System;
using System.Collections.Generic;
using Game.Extensions;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;

namespace GameCommon
{
    public static class MapUtils
    {
        /// <summary>
        /// 判断两点距离单位1m，坐标扩大100倍，保留两位小数后，避免精度失真
        /// </summary>
        public static bool DistanceLessThan(Vector3 start, Vector3 end, float distance)
        {
            try
            {
                // Only x and z count. From (0,0,0) to (3,0,4) with distance 5: dx is -300, dz is
                // -400, and the squared sum 250000 equals r squared, so the strict test returns
                // false.
                var dx = checked((long)(start.x * 100) - (long)(end.x * 100));
                var dz = checked((long)(start.z * 100) - (long)(end.z * 100));
                var r = checked((long)(distance * 100));
                return checked(dx * dx + dz * dz < r * r);
            }
            catch (OverflowException)
            {
                // Values too large for the checked casts or products land here, and the check
                // reports false.
                D.I?.WarnFormat("DistanceCheck overflow: {0} {1} {2}", start, end, distance);
            }

            return false;
        }

        /// <summary>
        /// 枚举圆心周围的点
        /// </summary>
        /// <param name="random">是否随机顺序</param>
        /// <param name="square">是否优先枚举正方形</param>
        public static IEnumerable<Vector3> EnumeratePosAround(Vector3 center, float range, float circleRadius, int ringSpace = 0, int circleSpace = 0, bool random = false, float startRange = 0, bool square = false)
        {
            // Before leftover distance is spread, rings are spaced one circle diameter plus
            // ringSpace apart.
            var circleDiameter = circleRadius * 2;
            var ringDistance = circleDiameter + ringSpace;

            int ringCount;
            float realRingDistance;
            float firstRingRadius;
            bool includeCenter;

            if (startRange > 0)
            {
                //NOTE: startRange + n * ringDistance <= range
                //把多余均分
                ringCount = Mathf.FloorToInt((range - startRange) / ringDistance);
                // The length left after fitting the rings is split evenly between them, widening
                // each gap.
                var calcSpace = (range - startRange - circleDiameter * ringCount) / ringCount;
                realRingDistance = circleDiameter + calcSpace;
                // With a start range the center is skipped, and the first ring's inner edge sits
                // at startRange.
                includeCenter = false;
                firstRingRadius = startRange;
            }
            else
            {
                //NOTE: circleRadius + n * ringDistance <= range
                //把多余均分
                ringCount = Mathf.FloorToInt((range - circleRadius) / ringDistance);
                // Example: range 10, circleRadius 1, ringSpace 0 gives ringCount floor(9 / 2) = 4,
                // calcSpace (10 - 1 - 8) / 4 = 0.25, a ring step of 2.25 and a first ring radius
                // of 1.25. The rings' inner edges sit at 1.25, 3.5, 5.75 and 8, so the outermost
                // circles end exactly at 10.
                var calcSpace = (range - circleRadius - circleDiameter * ringCount) / ringCount;
                realRingDistance = circleDiameter + calcSpace;
                includeCenter = true;
                firstRingRadius = circleRadius + calcSpace;
            }
            if (random)
            {
                using (ListPool<int>.Get(out List<int> ringIndexList))
                {
                    if (includeCenter)
                    {
                        // -1 stands for the center, so the center is shuffled in with the rings.
                        ringIndexList.Add(-1);
                    }
                    for (var i = 0; i < ringCount; i++)
                    {
                        ringIndexList.Add(i);
                    }
                    ringIndexList.Shuffle();
                    foreach (var ringIndex in ringIndexList)
                    {
                        if (ringIndex == -1)
                        {
                            yield return center;
                        }
                        else
                        {
                            var ringRadius = firstRingRadius + realRingDistance * ringIndex;
                            if (square)
                            {
                                // Passing true shuffles the positions within each ring as well.
                                foreach (var pos in EnumeratePosAroundOnSquare(center, ringRadius, circleRadius, circleSpace, true))
                                {
                                    yield return pos;
                                }
                            }
                            else
                            {
                                foreach (var pos in EnumeratePosAroundOnRing(center, ringRadius, circleRadius, circleSpace, true))
                                {
                                    yield return pos;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (includeCenter)
                {
                    yield return center;
                }
                for (var i = 0; i < ringCount; i++)
                {
                    var ringRadius = firstRingRadius + realRingDistance * i;
                    if (square)
                    {
                        foreach (var pos in EnumeratePosAroundOnSquare(center, ringRadius, circleRadius, circleSpace))
                        {
                            yield return pos;
                        }
                    }
                    else
                    {
                        foreach (var pos in EnumeratePosAroundOnRing(center, ringRadius, circleRadius, circleSpace))
                        {
                            yield return pos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ringRadius:中心圆和待填充圆的交界线
        /// </summary>
        public static IEnumerable<Vector3> EnumeratePosAroundOnRing(Vector3 center, float ringRadius, float circleRadius, int circleSpace = 0, bool random = false)
        {
            // placeDistance is the radius of the circle centers, and radianStep is the angle
            // between neighbours.
            CalcCircumscribedPlaceVars(ringRadius, circleRadius, circleSpace, out var placeDistance, out var placeCount, out var radianStep);

            if (random)
            {
                using (ListPool<int>.Get(out List<int> indexList))
                {
                    for (var i = 0; i < placeCount; i++)
                    {
                        indexList.Add(i);
                    }
                    indexList.Shuffle();
                    foreach (var index in indexList)
                    {
                        var radian = radianStep * index;
                        var pos = center + new Vector3((float)Math.Cos(radian) * placeDistance, 0, (float)Math.Sin(radian) * placeDistance);
                        yield return pos;
                    }
                }
            }
            else
            {
                for (var i = 0; i < placeCount; i++)
                {
                    var radian = radianStep * i;
                    var pos = center + new Vector3((float)Math.Cos(radian) * placeDistance, 0, (float)Math.Sin(radian) * placeDistance);
                    yield return pos;
                }
            }
        }

        public static void CalcCircumscribedPlaceVars(float ringRadius, float circleRadius, int circleSpace, out float placeDistance, out int placeCount, out double radianStep)
        {
            // Each circle center lies on the ring edge plus one radius. For example, ringRadius
            // 1.25, circleRadius 1 and circleSpace 0 give placeDistance 2.25, singleRadian 2 ×
            // asin(1 / 2.25) ≈ 0.92, placeCount 6 and radianStep π / 3.
            placeDistance = ringRadius + circleRadius;
            // Twice the half angle that one circle, padded by half the space, subtends from the
            // center.
            var singleRadian = Math.Asin((circleRadius + circleSpace / 2f) / placeDistance) * 2;
            // Truncation keeps only whole circles; dividing the full turn by that count then
            // spreads the slack evenly.
            placeCount = (int) (Math.PI * 2 / singleRadian);
            radianStep = Math.PI * 2 / placeCount;
        }

        /// <summary>
        /// Corner signs for x and z, in order (-,-), (+,-), (+,+), (-,+).
        /// </summary>
        private static List<(int, int)> sPosConfig = new List<(int, int)>()
        {
            (-1, -1), (1, -1), (1, 1), (-1, 1)
        };

        /// <summary>
        /// Walking direction for each side: +x, +z, -x, -z, so each side starts at its corner and
        /// heads toward the next one.
        /// </summary>
        private static List<(int, int)> sStepConfig = new List<(int, int)>()
        {
            (1, 0), (0, 1), (-1, 0), (0, -1)
        };

        /// <summary>
        /// ringRadius:中心圆和待填充圆的交界线
        /// </summary>
        public static IEnumerable<Vector3> EnumeratePosAroundOnSquare(Vector3 center, float ringRadius, float circleRadius, int circleSpace = 0, bool random = false)
        {
            var placeDistance = ringRadius + circleRadius;
            var circleDiameter = circleRadius * 2;
            // Outer side length of the square band that the placed circles fill.
            var sideRadius = (placeDistance + circleRadius) * 2;
            // Example: ringRadius 1, circleRadius 1, circleSpace 0 give placeDistance 2, side 6
            // and countInSide floor(4 / 2) = 2. That makes 8 offsets from center: (-2,-2), (0,-2),
            // (2,-2), (2,0), (2,2), (0,2), (-2,2), (-2,0).
            var countInSide = Mathf.FloorToInt((sideRadius - circleDiameter) / (circleDiameter + circleSpace));
            if (countInSide <= 0) yield break;
            // The step, diameter plus realSpace, equals 2 × placeDistance / countInSide. So a
            // side's steps stop exactly at the next corner, which the next side yields, and each
            // corner appears once.
            var realSpace = (sideRadius - circleDiameter - (circleDiameter * countInSide)) / countInSide;
            var placeCount = countInSide * 4;
            if (random)
            {
                using (ListPool<int>.Get(out List<int> indexList))
                {
                    for (var i = 0; i < placeCount; i++)
                    {
                        indexList.Add(i);
                    }
                    indexList.Shuffle();
                    foreach (var index in indexList)
                    {
                        var pos = GetPos(index);
                        yield return pos;
                    }
                }
            }
            else
            {
                for (var i = 0; i < placeCount; i++)
                {
                    var pos = GetPos(i);
                    yield return pos;
                }
            }

            Vector3 GetPos(int i)
            {
                // Integer division picks the side, and the remainder picks the step along it.
                var posIndex = i / countInSide;
                var index = i % countInSide;

                var (xScene, zScene) = sPosConfig[posIndex];
                var (xStep, zStep) = sStepConfig[posIndex];

                return center + new Vector3(xScene * placeDistance + index * xStep * (circleDiameter + realSpace), 0, zScene * placeDistance + index * zStep * (circleDiameter + realSpace));
            }
        }
    }
}

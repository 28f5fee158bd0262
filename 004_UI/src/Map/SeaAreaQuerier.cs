/*
 * Answers which sea area a point or circle lies in, using one contour polygon per region from the
 * scene configuration plus one polygon for the whole open area. Regions are keyed by their flag
 * cast to int, and a region whose contour cannot be read is left out and never matches. Point
 * queries test containment, while circle queries first require the circle to sit inside the open
 * area and then look at the region polygons it overlaps.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Const;
using GameCommon.Pool;
using UnityEngine;

namespace Map
{
    public class SeaAreaQuerier
    {
        private readonly Extend.SceneConfiguration SceneConfig;
        private readonly Dictionary<int, List<Vector3>> RegionPolygons;
        private readonly List<Vector3> AllRegionPolygon = new List<Vector3>();

        public SeaAreaQuerier(Extend.SceneConfiguration sceneConfig)
        {
            SceneConfig = sceneConfig;
            RegionPolygons = new Dictionary<int, List<Vector3>>(sceneConfig.seaAreaRegions.Count);
            foreach (var region in sceneConfig.seaAreaRegions)
            {
                var points = new List<Vector3>();
                if (sceneConfig.GetSeaAreaContourPositions(region, points))
                {
                    RegionPolygons.Add((int)region.seaAreaFlag, points);
                }
            }
            sceneConfig.GetOpenAllPositions(AllRegionPolygon);
        }
        /// <summary>
        /// Returns the first region containing the point, in dictionary enumeration order; None and
        /// false when no region contains it.
        /// </summary>
        public bool QuerySeaArea(Vector3 pos, out alteria.SeaAreaFlag seaArea)
        {
            foreach (var (seaAreaFlag, polygon) in RegionPolygons)
            {
                if (PolygonUtility.IsPointInPolygon(pos, polygon))
                {
                    seaArea = (alteria.SeaAreaFlag)seaAreaFlag;
                    return true;
                }
            }
            seaArea = alteria.SeaAreaFlag.None;
            return false;
        }

        /// <summary>
        /// Returns the first region whose polygon wholly contains the circle, with the flag taken
        /// from the scene's region data.
        /// </summary>
        public bool QuerySeaArea(Vector3 center, float radius, out alteria.SeaAreaFlag seaArea)
        {
            using var _ = ListPool<int>.Get(out var list);
            list.AddRange(RegionPolygons.Keys);
            foreach (int seaAreaFlag in list)
            {
                var polygon = RegionPolygons[seaAreaFlag];
                var seaAreaRegion = SceneConfig.GetSeaAreaRegion((alteria.SeaAreaFlag)seaAreaFlag);
                if (PolygonUtility.IsCircleInPolygon(center, radius, polygon))
                {
                    seaArea = seaAreaRegion.seaAreaFlag;
                    return true;
                }
            }
            seaArea = alteria.SeaAreaFlag.None;
            return false;
        }

        /// <summary>
        /// Combines the flags of all regions the circle overlaps, stopping once an overlap is
        /// reported as perfect; None when the circle leaves the open area.
        /// </summary>
        public alteria.SeaAreaFlag QueryCrossSeaArea(Vector3 center, float radius)
        {
            if (!PolygonUtility.IsCircleInPolygon(center, radius, AllRegionPolygon))
            {
                return alteria.SeaAreaFlag.None;
            }
            alteria.SeaAreaFlag crossSeaAreaFlag = alteria.SeaAreaFlag.None;
            using var _ = ListPool<int>.Get(out var list);
            list.AddRange(RegionPolygons.Keys);
            foreach (int seaAreaFlag in list)
            {
                var polygon = RegionPolygons[seaAreaFlag];
                if (PolygonUtility.IsCircleOverlapPolygon(center, radius, polygon, out bool perfect))
                {
                    crossSeaAreaFlag |= (alteria.SeaAreaFlag)seaAreaFlag;
                    if (perfect)
                    {
                        break;
                    }
                }
            }
            return crossSeaAreaFlag;
        }

        /// <summary>
        /// True when any region matching the flag under SeaAreaConst.IsMatched contains the point.
        /// </summary>
        public bool IsPosInSeaArea(Vector3 pos, alteria.SeaAreaFlag seaAreaFlag)
        {
            foreach (var (otherSeaAreaFlag, polygon) in RegionPolygons)
            {
                if (SeaAreaConst.IsMatched(seaAreaFlag, (alteria.SeaAreaFlag)otherSeaAreaFlag) && PolygonUtility.IsPointInPolygon(pos, polygon))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only if the circle lies inside the open area, overlaps at least one region, and
        /// every region it overlaps before a perfect overlap matches the flag.
        /// </summary>
        public bool IsCircleInSeaArea(Vector3 center, float radius, alteria.SeaAreaFlag seaAreaFlag)
        {
            if (!PolygonUtility.IsCircleInPolygon(center, radius, AllRegionPolygon))
            {
                return false;
            }
            bool isIn = false;
            using var _ = ListPool<int>.Get(out var list);
            list.AddRange(RegionPolygons.Keys);
            foreach (int seaAreaFlagCandidate in list)
            {
                var polygon = RegionPolygons[seaAreaFlagCandidate];
                if (PolygonUtility.IsCircleOverlapPolygon(center, radius, polygon, out bool perfect))
                {
                    alteria.SeaAreaFlag candidate = (alteria.SeaAreaFlag)seaAreaFlagCandidate;
                    // A single overlapping region that does not match makes the whole answer
                    // false, even if earlier regions matched.
                    if (!SeaAreaConst.IsMatched(seaAreaFlag, candidate))
                    {
                        isIn = false;
                        break;
                    }

                    isIn = true;
                    if (perfect)
                    {
                        break;
                    }
                }
            }
            return isIn;
        }
    }
}

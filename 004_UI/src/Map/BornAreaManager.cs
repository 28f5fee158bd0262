/*
 * Owns every BornArea built from the spawn configs and routes queries to them. Init must run
 * first: it groups areas by sea area flag and also into inner and outer lists, sorting each list
 * by ID so index-based and per-flag searches visit areas in a fixed order. Position searches try
 * an area's priority ranges first and fall back to its inner leftover layers. Occupy and undo
 * calls update the counters of the area that contains the given center.
 */
using System;
using System.Collections.Generic;
using GameCommon.Const;
using GARBEZO;
using UnityEngine;

namespace Map
{
    public class BornAreaManager
    {
        /// <summary>
        /// Every area appears here under its own flag, and also in exactly one of the inner or
        /// outer lists.
        /// </summary>
        private Dictionary<alteria.SeaAreaFlag, List<BornArea>> mBornAreas;
        private List<BornArea> mInnerBornAreas;
        private List<BornArea> mOuterBornAreas;

        public void Init(Func<alteria.SeaAreaFlag, Vector3, int, bool> occupyCircleChecker, IReadOnlyList<Extend.BornPointConfig> bornPointConfigs,
            int placeCircleRadius, IReadOnlyList<float> placePriorities)
        {
            mBornAreas = new Dictionary<alteria.SeaAreaFlag, List<BornArea>>();
            mInnerBornAreas = new List<BornArea>();
            mOuterBornAreas = new List<BornArea>();
            foreach (Extend.BornPointConfig bornPointConfig in bornPointConfigs)
            {
                // TryGetValue leaves bornAreas null for a new flag, so the list is created and
                // stored on first sight.
                mBornAreas.TryGetValue(bornPointConfig.seaAreaFlag, out var bornAreas);
                if (bornAreas == null)
                {
                    bornAreas = new List<BornArea>();
                    mBornAreas[bornPointConfig.seaAreaFlag] = bornAreas;
                }
                var bornArea = new BornArea(occupyCircleChecker, bornPointConfig, placeCircleRadius, placePriorities);
                bornAreas.Add(bornArea);

                if (bornArea.IsOuter)
                {
                    mOuterBornAreas.Add(bornArea);
                }
                else
                {
                    mInnerBornAreas.Add(bornArea);
                }
            }
            foreach (List<BornArea> areas in mBornAreas.Values)
            {
                // Sorting by ID makes the index overload and the per-flag scans independent of the
                // order of the configs.
                areas.Sort((a, b) => a.ID.CompareTo(b.ID));
            }
            mInnerBornAreas.Sort((a, b) => a.ID.CompareTo(b.ID));
            mOuterBornAreas.Sort((a, b) => a.ID.CompareTo(b.ID));
        }

        public void SetOccupyCircleChecker(Func<alteria.SeaAreaFlag, Vector3, int, bool> occupyCircleChecker)
        {
            foreach (List<BornArea> bornAreas in mBornAreas.Values)
            {
                foreach (BornArea bornArea in bornAreas)
                {
                    bornArea.SetOccupyCircleChecker(occupyCircleChecker);
                }
            }
        }

        public bool IsCircleInAnyBornArea(Vector3 center, float radius)
        {
            foreach (List<BornArea> bornAreas in mBornAreas.Values)
            {
                foreach (BornArea bornArea in bornAreas)
                {
                    if (bornArea.IsCircleIn(center, radius))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Picks one inner or outer area by index and tries its priority ranges, then its inner
        /// leftover layers.
        /// </summary>
        public bool FindValidPosInBornArea(int bornAreaIdx, int radius, bool isOuter, out Vector3 pos)
        {
            List<BornArea> areas = isOuter ? mOuterBornAreas : mInnerBornAreas;
            if (areas.Count == 0)
            {
                GARBEZO.D.I?.Info("BornAreaManager FindValidPosInBornArea error: no place");
                pos = default;
                return false;
            }
            // Wraps any index, negative ones included, into range; with 3 areas, −1 becomes (−1 %
            // 3 + 3) % 3 = 2.
            bornAreaIdx = (bornAreaIdx % areas.Count + areas.Count) % areas.Count;
            BornArea area = areas[bornAreaIdx];
            if (area.FindNewCityPositionStandard(radius, out var findPos))
            {
                pos = findPos;
                GARBEZO.D.I?.InfoFormat("BornAreaManager FindNewCityPositionStandard: {0} from: {1}",
                        pos.ToString(), area.ID);
                return true;
            }
            // Only reached when no priority range of this area had a spot.
            if (area.FindNewCityPositionLeast(radius, out var findPos1))
            {
                pos = findPos1;
                GARBEZO.D.I?.InfoFormat("BornAreaManager FindNewCityPositionLeast: {0} from: {1}",
                        pos.ToString(), area.ID);
                return true;
            }
            GARBEZO.D.I?.Info("BornAreaManager FindNewCityPosition error: no place");
            pos = default;
            return false;
        }

        /// <summary>
        /// Searches all areas registered under exactly this flag that have the requested inner or
        /// outer kind.
        /// </summary>
        public bool FindValidPosInBornArea(alteria.SeaAreaFlag seaAreaFlag, int radius, bool isOuter, out Vector3 pos)
        {
            if (!mBornAreas.TryGetValue(seaAreaFlag, out var areas) || areas.Count == 0)
            {
                GARBEZO.D.I?.InfoFormat("BornAreaManager FindValidPosInBornArea error: no place, seaAreaFlag: {0}", seaAreaFlag.ToString());
                pos = default;
                return false;
            }

            // The priority ranges of every matching area are tried before any area's leftover
            // inner layers.
            foreach (BornArea area in areas)
            {
                if (area.IsOuter != isOuter)
                {
                    continue;
                }
                if (area.FindNewCityPositionStandard(radius, out var findPos))
                {
                    pos = findPos;
                    GARBEZO.D.I?.InfoFormat("BornAreaManager FindNewCityPositionStandard: {0} from: {1}",
                            pos.ToString(), area.ID);
                    return true;
                }
            }

            foreach (BornArea area in areas)
            {
                if (area.IsOuter != isOuter)
                {
                    continue;
                }
                if (area.FindNewCityPositionLeast(radius, out var findPos1))
                {
                    pos = findPos1;
                    GARBEZO.D.I?.InfoFormat("BornAreaManager FindNewCityPositionLeast: {0} from: {1}",
                            pos.ToString(), area.ID);
                    return true;
                }
            }
            GARBEZO.D.I?.Info("BornAreaManager FindNewCityPosition error: no place");
            pos = default;
            return false;
        }

        /// <summary>
        /// Returns the center of the closest inner area whose flag matches under
        /// SeaAreaConst.IsMatched, or the zero vector when none match.
        /// </summary>
        public Vector3 FindNearestBornArea(Vector3 pos, alteria.SeaAreaFlag seaAreaFlag)
        {
            Vector3 nearestPos = default;
            float nearestSqrDist = float.MaxValue;
            foreach (var (otherSeaAreaFlag, bornAreas) in mBornAreas)
            {
                foreach (var bornArea in bornAreas)
                {
                    if (!bornArea.IsOuter && SeaAreaConst.IsMatched(otherSeaAreaFlag, seaAreaFlag))
                    {
                        float sqrDist = (bornArea.Center - pos).sqrMagnitude;
                        if (sqrDist < nearestSqrDist)
                        {
                            nearestPos = bornArea.Center;
                            nearestSqrDist = sqrDist;
                        }
                    }
                }
            }
            return nearestPos;
        }

        /// <summary>
        /// The break leaves only the current flag's list, so the first containing area in each list
        /// is counted while the lists for other flags are still checked.
        /// </summary>
        public void DoOccupyBornArea(Vector3 center, float radius)
        {
            foreach (List<BornArea> bornAreas in mBornAreas.Values)
            {
                foreach (BornArea bornArea in bornAreas)
                {
                    if (bornArea.DoOccupy(center, radius))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the lists in the same way as DoOccupyBornArea, so the same areas are decremented.
        /// </summary>
        public void UndoOccupyBornArea(Vector3 center, float radius)
        {
            foreach (List<BornArea> bornAreas in mBornAreas.Values)
            {
                foreach (BornArea bornArea in bornAreas)
                {
                    if (bornArea.UndoOccupy(center, radius))
                    {
                        break;
                    }
                }
            }
        }
    }
}

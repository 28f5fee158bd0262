/*
 * Keeps a uniform grid index of circular occupants so that nearby ones can be found without
 * scanning them all. Each occupant is stored by ID in one dictionary, and its ID is also filed
 * twice under its grid cell: once by unit type and once by type ID. AddOccupant and
 * TryRemoveOccupant keep all three collections in step. Query methods turn a position into cell
 * coordinates, visit a block or rings of cells around it, and resolve IDs through the main
 * dictionary. The distance-based queries also test circle reach with MapUtils.DistanceLessThan. An
 * occupant's cell is fixed from the position given when it is added.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using UnityEngine;

namespace GameCommon
{
    public class OccupantManager
    {
        /// <summary>
        /// Cell edge in world units. A coordinate is rounded and then integer-divided by this, so x
        /// 130 falls in column 2.
        /// </summary>
        private const int AREA_SIZE = 64;

        /// <summary>
        /// Holds every live occupant by ID. The two cell indexes hold only IDs and are resolved
        /// here, so any ID in a cell set must also be a key here.
        /// </summary>
        private Dictionary<int, Occupant> mOccupants = new();
        /// <summary>
        /// Maps cell ID, then unit type, to the IDs of occupants in that cell. Every query except
        /// the type ID one walks this index.
        /// </summary>
        private Dictionary<int, Dictionary<int, HashSet<int>>> mUnitTypeOccupantMap = new();
        /// <summary>
        /// Same layout as the unit type index but keyed by type ID; only
        /// EnumerateSurroundingOccupantsByTypeId reads it.
        /// </summary>
        private Dictionary<int, Dictionary<int, HashSet<int>>> mTypeIdOccupantMap = new();
        /// <summary>
        /// Last ID issued. It is incremented before use, so the first ID after a reset is 1.
        /// </summary>
        private int mOccupantIDGen;

        /// <summary>
        /// Creates the nested cell, unit type and type ID sets on first use, then files the new ID
        /// in both indexes. The cell is computed from pos here and is not re-filed by anything in
        /// this class.
        /// </summary>
        public int AddOccupant(long ownerID, Vector3 pos, float radius, int unitType, int typeId)
        {
            ++mOccupantIDGen;
            var id = mOccupantIDGen;
            var areaID = GetAreaID(pos);
            if (!mUnitTypeOccupantMap.TryGetValue(areaID, out var occupantMap))
            {
                occupantMap = new Dictionary<int, HashSet<int>>();
                mUnitTypeOccupantMap.Add(areaID, occupantMap);
            }

            if (!occupantMap.TryGetValue(unitType, out var occupantIDs))
            {
                occupantIDs = new HashSet<int>();
                occupantMap.Add(unitType, occupantIDs);
            }

            if (!mTypeIdOccupantMap.TryGetValue(areaID, out var typeOccupantMap))
            {
                typeOccupantMap = new Dictionary<int, HashSet<int>>();
                mTypeIdOccupantMap.Add(areaID, typeOccupantMap);
            }

            if (!typeOccupantMap.TryGetValue(typeId, out var occupantIdsInType))
            {
                occupantIdsInType = new HashSet<int>();
                typeOccupantMap.Add(typeId, occupantIdsInType);
            }

            var occupant = new Occupant(id, areaID, ownerID, radius, pos, unitType, typeId);
            mOccupants.Add(id, occupant);
            occupantIDs.Add(id);
            occupantIdsInType.Add(id);

            return id;
        }

        public bool TryGetOccupant(int id, out Occupant occupant)
        {
            return mOccupants.TryGetValue(id, out occupant);
        }

        /// <summary>
        /// Removes the ID using the stored AreaID, UnitType and TypeID, which are the keys
        /// AddOccupant filed it under. Emptied sets and cell maps stay in the indexes, so later
        /// queries can find a cell that yields nothing.
        /// </summary>
        public bool TryRemoveOccupant(int id, out Occupant occupant)
        {
            if (mOccupants.Remove(id, out occupant))
            {
                mUnitTypeOccupantMap[occupant.AreaID][occupant.UnitType].Remove(id);
                mTypeIdOccupantMap[occupant.AreaID][occupant.TypeID].Remove(id);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 该调用并不会清空occupants
        /// </summary>
        public void GetSurroundingOccupants(int unitType, Vector3 pos, int areaRange,
            HashSet<int> ignoreOccupantIDs, List<Occupant> occupants)
        {
            // Takes every occupant in a square of (2 * areaRange + 1) squared cells around pos,
            // with no distance test. An areaRange of 1 gives 9 cells, and a negative value gives
            // none. A unitType of 0 collects all unit types, and a null ignore set skips nothing.
            var x = (int)System.Math.Round(pos.x) / AREA_SIZE;
            var z = (int)System.Math.Round(pos.z) / AREA_SIZE;

            for (var w = -areaRange; w <= areaRange; w++)
        {
                for (var h = -areaRange; h <= areaRange; h++)
                {
                    var areaID = GetAreaID(x + w, z + h);
                    if (!mUnitTypeOccupantMap.TryGetValue(areaID, out var occupantMap))
                    {
                        continue;
                    }

                    if (unitType == 0)
                    {
                        foreach (var occupantSet in occupantMap.Values)
                        {
                            foreach (var occupantID in occupantSet)
                            {
                                if (ignoreOccupantIDs != null && ignoreOccupantIDs.Contains(occupantID))
                                {
                                    continue;
                                }

                                // Indexing directly relies on removal clearing the ID from the
                                // cell sets together with mOccupants.
                                occupants.Add(mOccupants[occupantID]);
                            }
                        }
                    }
                    else
                    {
                        if (!occupantMap.TryGetValue(unitType, out var occupantIDs))
                        {
                            continue;
                        }

                        foreach (var occupantID in occupantIDs)
                        {
                            if (ignoreOccupantIDs != null && ignoreOccupantIDs.Contains(occupantID))
                            {
                                continue;
                            }

                            occupants.Add(mOccupants[occupantID]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields occupants within reach of pos, walking rings of cells outward so nearer
        /// cells are visited first; order within a ring or cell is not by distance. areaRange adds
        /// one ring beyond what the distance spans. For example, distance 100 gives 100 / 64 + 1 =
        /// 2, so layers 0 to 2 cover 1 + 8 + 16 = 25 cells.
        /// </summary>
        public IEnumerable<Occupant> EnumerateSurroundingOccupants(int unitType, Vector3 pos, int distance)
        {
            var x = (int)System.Math.Round(pos.x) / AREA_SIZE;
            var z = (int)System.Math.Round(pos.z) / AREA_SIZE;
            var areaRange = System.Math.Abs(distance) / AREA_SIZE + 1;
            for (var l = 0; l <= areaRange; l++)
            {
                // The pooled list is held across yields and returned when the using block ends.
                // That also happens if the caller stops enumerating early and disposes the
                // iterator.
                using (ListPool<int>.Get(out var layerAreaIDs))
                {
                    CalcAreaLayerIDs(x, z, l, layerAreaIDs);
                    foreach (var areaID in layerAreaIDs)
                    {
                        if (!mUnitTypeOccupantMap.TryGetValue(areaID, out var occupantMap))
                        {
                            continue;
                        }

                        // A unit type of 0 matches any unit type. After that cell is scanned, the
                        // loop moves straight to the next cell.
                        if (unitType == 0)
                        {
                            foreach (var occupantSet in occupantMap.Values)
                            {
                                foreach (var occupantID in occupantSet)
                                {
                                    var occupant = mOccupants[occupantID];
                                    // The threshold is distance plus the occupant's own radius, so
                                    // a larger occupant is reached from farther away.
                                    if (MapUtils.DistanceLessThan(occupant.Position, pos,
                                            distance + occupant.Radius))
                                    {
                                        yield return occupant;
                                    }
                                }
                            }

                            continue;
                        }

                        if (!occupantMap.TryGetValue(unitType, out var occupantIDs))
                        {
                            continue;
                        }


                        foreach (var occupantID in occupantIDs)
                        {
                            var occupant = mOccupants[occupantID];
                            if (MapUtils.DistanceLessThan(occupant.Position, pos,
                                    distance + occupant.Radius))
                            {
                                yield return occupant;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same ring walk and radius-widened test as EnumerateSurroundingOccupants, but
        /// over the type ID index. Here typeId 0 is an ordinary key with no match-all meaning.
        /// </summary>
        public IEnumerable<Occupant> EnumerateSurroundingOccupantsByTypeId(int typeId, Vector3 pos, int distance)
        {
            var x = (int)System.Math.Round(pos.x) / AREA_SIZE;
            var z = (int)System.Math.Round(pos.z) / AREA_SIZE;
            var areaRange = System.Math.Abs(distance) / AREA_SIZE + 1;
            for (var l = 0; l <= areaRange; l++)
            {
                using (ListPool<int>.Get(out var layerAreaIDs))
                {
                    CalcAreaLayerIDs(x, z, l, layerAreaIDs);
                    foreach (var areaID in layerAreaIDs)
                    {
                        if (!mTypeIdOccupantMap.TryGetValue(areaID, out var occupantMap) ||
                            !occupantMap.TryGetValue(typeId, out var occupantIDs))
                        {
                            continue;
                        }

                        foreach (var occupantID in occupantIDs)
                        {
                            var occupant = mOccupants[occupantID];
                            if (MapUtils.DistanceLessThan(occupant.Position, pos,
                                    distance + occupant.Radius))
                            {
                                yield return occupant;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike TryGetOccupant, a missing ID returns the default value of Occupant instead of a
        /// flag.
        /// </summary>
        public Occupant GetOccupant(int id)
        {
            mOccupants.TryGetValue(id, out var occupant);
            return occupant;
        }

        /// <summary>
        /// Searches only the occupant's own cell and its eight neighbours, across all unit types,
        /// skipping the occupant itself. The threshold is the sum of both radii, and an unknown ID
        /// returns false.
        /// </summary>
        public bool HasOverlappedOccupant(int occupantID)
        {
            if (!mOccupants.TryGetValue(occupantID, out var occupant))
            {
                return false;
            }

            foreach (var areaID in IterAreas(occupant.Position))
            {
                if (mUnitTypeOccupantMap.TryGetValue(areaID, out var occupantMap))
                {
                    foreach (var occupantIDs in occupantMap.Values)
                    {
                        foreach (var checkOccupantID in occupantIDs)
                        {
                            if (checkOccupantID == occupantID)
                            {
                                continue;
                            }

                            var checkOccupant = mOccupants[checkOccupantID];
                            if (MapUtils.DistanceLessThan(checkOccupant.Position, occupant.Position,
                                    checkOccupant.Radius + occupant.Radius))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same 3 by 3 cell block and radius-sum test as HasOverlappedOccupant, with no
        /// occupant to skip, and stops at the first hit. An empty grid returns true.
        /// </summary>
        public bool CanPlaceOccupant(Vector3 pos, float radius)
        {
            foreach (var areaID in IterAreas(pos))
            {
                if (!CanPlaceOccupantInArea(areaID, pos, radius))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps mOccupantIDGen, so IDs issued before the clear are not handed out again
        /// afterwards.
        /// </summary>
        public void Clear()
        {
            mOccupants.Clear();
            mUnitTypeOccupantMap.Clear();
            mTypeIdOccupantMap.Clear();
        }
        
        /// <summary>
        /// Also restarts IDs at 1, so an ID held from before may later name a different occupant.
        /// </summary>
        public void Reset()
        {
            Clear();
            mOccupantIDGen = 0;
        }

        /// <summary>
        /// Yields the centre cell first, then the eight neighbours ordered by x offset and then z
        /// offset, nine IDs in all.
        /// </summary>
        private IEnumerable<int> IterAreas(Vector3 pos)
        {
            yield return GetAreaID(pos);

            var x = (int)System.Math.Round(pos.x) / AREA_SIZE;
            var z = (int)System.Math.Round(pos.z) / AREA_SIZE;
            for (var i = -1; i <= 1; i++)
            {
                for (var j = -1; j <= 1; j++)
                {
                    if (i == 0 && j == 0)
                    {
                        continue;
                    }

                    yield return GetAreaID(x + i, z + j);
                }
            }
        }

        private bool CanPlaceOccupantInArea(int areaID, Vector3 pos, float radius)
        {
            if (mUnitTypeOccupantMap.TryGetValue(areaID, out var occupantMap))
            {
                foreach (var occupantSet in occupantMap.Values)
                {
                    foreach (var occupantID in occupantSet)
                    {
                        var occupant = mOccupants[occupantID];
                        if (MapUtils.DistanceLessThan(occupant.Position, pos, occupant.Radius + radius))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Math.Round rounds halves to even, so 64.5 becomes 64 and 63.5 also becomes 64. The
        /// integer division truncates toward zero, so pos (130.4, y, -70) gives column 2, row -1
        /// and area ID 2 * 10000 - 1 = 19999.
        /// </summary>
        private static int GetAreaID(Vector3 pos)
        {
            var xIndex = (int)System.Math.Round(pos.x) / AREA_SIZE;
            var zIndex = (int)System.Math.Round(pos.z) / AREA_SIZE;
            return GetAreaID(xIndex, zIndex);
        }

        private static int GetAreaID(int x, int z)
        {
            // Packs column and row into one int; column 3, row 5 gives 30005.
            return x * 10000 + z;
        }

        /// <summary>
        /// Appends the IDs of the square ring at Chebyshev distance layer around (x, z), which is 8
        /// * layer cells, or just the centre for layer 0 or below. Starting from corner (-layer,
        /// -layer), it steps layer * 2 times each along +x, +z, -x and -z, adding a cell after each
        /// step. For layer 1 that gives (0,-1), (1,-1), (1,0), (1,1), (0,1), (-1,1), (-1,0), and
        /// the start corner last.
        /// </summary>
        private static void CalcAreaLayerIDs(int x, int z, int layer, List<int> areaIDs)
        {
            if (layer <= 0)
            {
                var areaID = GetAreaID(x, z);
                areaIDs.Add(areaID);
                return;
            }

            var xOff = -layer;
            var zOff = -layer;
            var one = layer * 2;
            for (var i = 0; i < one; i++)
            {
                xOff++;
                var areaID = GetAreaID(x + xOff, z + zOff);
                areaIDs.Add(areaID);
            }

            for (var i = 0; i < one; i++)
            {
                zOff++;
                var areaID = GetAreaID(x + xOff, z + zOff);
                areaIDs.Add(areaID);
            }

            for (var i = 0; i < one; i++)
            {
                xOff--;
                var areaID = GetAreaID(x + xOff, z + zOff);
                areaIDs.Add(areaID);
            }

            for (var i = 0; i < one; i++)
            {
                zOff--;
                var areaID = GetAreaID(x + xOff, z + zOff);
                areaIDs.Add(areaID);
            }
        }
    }
}

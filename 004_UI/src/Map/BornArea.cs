/*
 * Models one spawn area as concentric rings of precomputed offsets around the configured point,
 * and picks free spots for new cities on them. The constructor builds or reuses the ring layout,
 * then groups ring layers into ordered priority ranges taken from fractions of the area radius.
 * FindNewCityPositionStandard walks those ranges in order and tries their non-full layers in
 * random order. FindNewCityPositionLeast tries, in index order, the inner layers that lie before
 * the first range. Every candidate must pass the injected checker, and per-layer counts change
 * only through DoOccupy and UndoOccupy, so a found position is not counted until DoOccupy is
 * called for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Random;
using GARBEZO;
using UnityEngine;

namespace Map
{
    public class BornArea
    {
        /// <summary>
        /// Called with the area's sea flag, a candidate world position and the city radius; the
        /// first candidate it returns true for is used. It is not readonly so
        /// SetOccupyCircleChecker can swap it later.
        /// </summary>
        private Func<alteria.SeaAreaFlag, Vector3, int, bool> OccupyCircleChecker;
        private readonly Extend.BornPointConfig BornPointConfig;
        /// <summary>
        /// Total number of offsets over all layers; once PlacedCount reaches it, both find methods
        /// return false without testing anything.
        /// </summary>
        private readonly int PlaceableNumMax;
        private readonly IReadOnlyList<LayerData> Layers;
        /// <summary>
        /// One placed-city counter per layer, at the same index as Layers; it decides which layers
        /// count as full.
        /// </summary>
        private readonly int[] LayerPlacedNums;


        /// <summary>
        /// When true, every area reuses one shuffled order per offset count instead of reshuffling
        /// on each search.
        /// </summary>
        public bool CacheRandom { get; set; } = true;
        private readonly List<PriorRange> PriorRanges = new List<PriorRange>();
        /// <summary>
        /// Shared by all instances and keyed only by the number of offsets, so layers of equal size
        /// share the same try order.
        /// </summary>
        private static readonly Dictionary<int, int[]> RandomIndexes = new Dictionary<int, int[]>();

        /// <summary>
        /// One ring of offsets relative to the area center, with the radial band it covers;
        /// Positions are added to the center, never stored in world space.
        /// </summary>
        private class LayerData
        {
            public IReadOnlyList<Vector3> Positions { get; }
            public float LowerBound { get; }
            public float UpperBound { get; }

            public LayerData(IReadOnlyList<Vector3> positions, float lowerBound, float upperBound)
            {
                Positions = positions;
                LowerBound = lowerBound;
                UpperBound = upperBound;
            }
        }

        /// <summary>
        /// Inclusive span of layer indices that share one placement priority.
        /// </summary>
        private struct PriorRange
        {
            public int beginIndex;
            public int endIndex;
        }

        /// <summary>
        /// Layouts are shared between instances with equal parameters, so the layer data must never
        /// be changed after it is built.
        /// </summary>
        private static readonly Dictionary<int, IReadOnlyList<LayerData>> CachedLayersLookup = new Dictionary<int, IReadOnlyList<LayerData>>();

        public BornArea(Func<alteria.SeaAreaFlag, Vector3, int, bool> occupyCircleChecker, Extend.BornPointConfig bornPointConfig,
            int placeCircleRadius, IReadOnlyList<float> placePriorities)
        {
            OccupyCircleChecker = occupyCircleChecker;
            BornPointConfig = bornPointConfig;
            // The layers must exist before AssignPlacerPriority runs, because the priority ranges
            // are built from their lower bounds.
            Layers = GetCachedLayers(BornPointConfig.radius, placeCircleRadius, BornPointConfig.incrementParameter);
            LayerPlacedNums = new int[Layers.Count];

            PlaceableNumMax = Layers.Sum(l => l.Positions.Count);
            AssignPlacerPriority(placePriorities);
        }

        public void SetOccupyCircleChecker(Func<alteria.SeaAreaFlag, Vector3, int, bool> occupyCircleChecker)
        {
            OccupyCircleChecker = occupyCircleChecker;
        }

        /// <summary>
        /// Sum of LayerPlacedNums, kept separately so the full check does not need to add them up.
        /// </summary>
        public int PlacedCount { get; private set; }

        public int ID => BornPointConfig.id;
        /// <summary>
        /// Read from the transform on each access, so it follows the configured object if it moves.
        /// </summary>
        public Vector3 Center => BornPointConfig.transform.position;
        public bool IsOuter => BornPointConfig.isOuter;

        /// <summary>
        /// Overlap test between the given circle and the area disk, done with squared distances;
        /// for area radius 100 and circle radius 10, a center 105 away gives 105² &lt; 110², so it
        /// returns true.
        /// </summary>
        public bool IsCircleIn(Vector3 center, float radius)
        {
            float sqrDist = (center - BornPointConfig.transform.position).sqrMagnitude;
            float boundRadius = BornPointConfig.radius + radius;
            return sqrDist < boundRadius * boundRadius;
        }

        /// <summary>
        /// Tries priority ranges from highest to lowest; inside one range, the layers that still
        /// have room are shuffled so no layer is always tried first.
        /// </summary>
        public bool FindNewCityPositionStandard(int radius, out Vector3 pos)
        {
            if (PlacedCount < PlaceableNumMax)
            {
                foreach (PriorRange priorRange in PriorRanges)
                {
                    // The pooled list is returned at the end of each range iteration, so each
                    // range starts with an empty list.
                    using var _ = ListPool<int>.Get(out var allowLayerIndexes);
                    for (int index = priorRange.beginIndex; index <= priorRange.endIndex; index++)
                    {
                        int placedNum = LayerPlacedNums[index];
                        if (placedNum < Layers[index].Positions.Count)
                        {
                            allowLayerIndexes.Add(index);
                        }
                    }

                    if (allowLayerIndexes.Count <= 0)
                    {
                        continue;
                    }

                    // Only the layer order is random here; the order of offsets within a layer is
                    // decided by FindPlacePosition.
                    Shuffle(allowLayerIndexes);
                    foreach (int allowLayerIndex in allowLayerIndexes)
                    {
                        Debug.Assert(Layers.Count > allowLayerIndex);
                        if (FindPlacePosition(Layers[allowLayerIndex].Positions, radius, out var findPos))
                        {
                            pos = findPos;
                            return true;
                        }
                    }
                }
            }
            pos = default;
            return false;
        }

        /// <summary>
        /// Because the constructor always leaves at least one range, this scans only the layers
        /// before the first priority range, innermost first; when that range starts at index 0,
        /// nothing is scanned.
        /// </summary>
        public bool FindNewCityPositionLeast(int radius, out Vector3 pos)
        {
            if (PlacedCount < PlaceableNumMax)
            {
                int beginIndex = 0;
                int endIndex = PriorRanges.Count > 0 ? PriorRanges[0].beginIndex - 1 : Layers.Count - 1;
                for (int index = beginIndex; index <= endIndex; index++)
                {
                    int placedNum = LayerPlacedNums[index];
                    if (placedNum < Layers[index].Positions.Count
                        && FindPlacePosition(Layers[index].Positions, radius, out var findPos))
                    {
                        pos = findPos;
                        return true;
                    }
                }
            }
            pos = default;
            return false;
        }

        /// <summary>
        /// Counts a city at center against the first layer whose band reaches it; radius does not
        /// affect which layer is picked.
        /// </summary>
        public bool DoOccupy(Vector3 center, float radius)
        {
            float dist = (center - BornPointConfig.transform.position).sqrMagnitude;
            // dist is a squared distance, so it is compared against squared radii.
            if (dist < BornPointConfig.radius * BornPointConfig.radius)
            {
                for (int i = 0; i < Layers.Count; i++)
                {
                    LayerData layer = Layers[i];
                    // Layers are ordered by growing bounds, so the first layer whose upper bound
                    // lies beyond dist is the one holding the point; with bounds 20, 50, 80, 110,
                    // a center 30 away counts against layer 1.
                    if (dist < layer.UpperBound * layer.UpperBound)
                    {
                        LayerPlacedNums[i]++;
                        ++PlacedCount;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of DoOccupy and meant to follow one for the same center, so the same layer's
        /// counter goes back down.
        /// </summary>
        public bool UndoOccupy(Vector3 center, float radius)
        {
            float dist = (center - BornPointConfig.transform.position).sqrMagnitude;
            if (dist < BornPointConfig.radius * BornPointConfig.radius)
            {
                for (int i = 0; i < Layers.Count; i++)
                {
                    LayerData layer = Layers[i];
                    if (dist < layer.UpperBound * layer.UpperBound)
                    {
                        LayerPlacedNums[i]--;
                        --PlacedCount;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fractions of the area radius cut the layers into bands by lower bound. For radius 100,
        /// lower bounds 0, 20, 50, 80 and priorities [0.2, 0.6, 1.0], the ranges are layers 1–2
        /// ([20, 60)) then layer 3 ([60, 100)), and layer 0 is left for FindNewCityPositionLeast.
        /// </summary>
        private void AssignPlacerPriority(IReadOnlyList<float> placePriorities)
        {
            if (placePriorities is { Count: > 0 })
            {
                int borRadius = BornPointConfig.radius;
                float priorRate = placePriorities[0];
                float minR = borRadius * priorRate;
                if (placePriorities.Count > 1)
                {
                    for (int priorLv = 1; priorLv < placePriorities.Count; ++priorLv)
                    {
                        float maxR = borRadius * placePriorities[priorLv];
                        var priorRange = new PriorRange
                        {
                            beginIndex = int.MaxValue,
                            endIndex = int.MinValue
                        };
                        bool exist = false;
                        for (int layerIndex = 0; layerIndex < Layers.Count; layerIndex++)
                        {
                            var layer = Layers[layerIndex];
                            // Lower bounds grow with the index, so the matching layers are
                            // contiguous and their min and max index describe them fully.
                            if (layer.LowerBound >= minR && layer.LowerBound < maxR)
                            {
                                priorRange.beginIndex = Math.Min(priorRange.beginIndex, layerIndex);
                                priorRange.endIndex = Math.Max(priorRange.endIndex, layerIndex);
                                exist = true;
                            }
                        }
                        // The lower edge moves on even when no layer matched, so a later band
                        // never reuses an empty band's interval.
                        minR = maxR;
                        if (exist)
                        {
                            PriorRanges.Add(priorRange);
                        }
                        else
                        {
                            GARBEZO.D.I?.ErrorFormat("BornArea {0} AssignPlacerPriority failed", BornPointConfig.id);
                        }
                    }
                }
                else
                {
                    var priorRange = new PriorRange
                    {
                        beginIndex = int.MaxValue,
                        endIndex = int.MinValue
                    };
                    bool exist = false;
                    for (int layerIndex = 0; layerIndex < Layers.Count; layerIndex++)
                    {
                        var layer = Layers[layerIndex];
                        // With one fraction, the single band runs from that fraction up to the
                        // full area radius.
                        if (layer.LowerBound >= minR && layer.LowerBound < borRadius)
                        {
                            priorRange.beginIndex = Math.Min(priorRange.beginIndex, layerIndex);
                            priorRange.endIndex = Math.Max(priorRange.endIndex, layerIndex);
                            exist = true;
                        }
                    }
                    if (exist)
                    {
                        PriorRanges.Add(priorRange);
                    }
                    else
                    {
                        GARBEZO.D.I?.ErrorFormat("BornArea {0} AssignPlacerPriority failed", BornPointConfig.id);
                    }
                }
                // Layers beyond the last band get a final catch-all range, so every layer from the
                // first range outward can still be reached.
                if (PriorRanges.Count > 0)
                {
                    var lastPriorRange = PriorRanges[^1];
                    if (lastPriorRange.endIndex < Layers.Count - 1)
                    {
                        PriorRanges.Add(new PriorRange
                        {
                            beginIndex = lastPriorRange.endIndex + 1,
                            endIndex = Layers.Count - 1
                        });
                    }
                }
                else
                {
                    // No band matched any layer, so all layers share one priority.
                    PriorRanges.Add(new PriorRange
                    {
                        beginIndex = 0,
                        endIndex = Layers.Count - 1
                    });
                }
            }
            else
            {
                PriorRanges.Add(new PriorRange
                {
                    beginIndex = 0,
                    endIndex = Layers.Count - 1
                });
            }
        }

        /// <summary>
        /// Returns the first offset in this layer whose world position the checker accepts, trying
        /// offsets in shuffled order.
        /// </summary>
        private bool FindPlacePosition(IReadOnlyList<Vector3> positions, int radius, out Vector3 pos)
        {
            if (CacheRandom)
            {
                // The permutation is built once per offset count and then reused by all later
                // calls.
                if (!RandomIndexes.TryGetValue(positions.Count, out int[] indexes))
                {
                    indexes = new int[positions.Count];
                    for (int i = 0; i < indexes.Length; ++i)
                    {
                        indexes[i] = i;
                    }
                    Shuffle(indexes);
                    RandomIndexes.Add(indexes.Length, indexes);
                }
                Vector3 center = BornPointConfig.transform.position;
                foreach (int index in indexes)
                {
                    // Offsets are relative to the area center, so the same cached layer serves
                    // areas at any location.
                    Vector3 findPos = center + positions[index];
                    if (OccupyCircleChecker(BornPointConfig.seaAreaFlag, findPos, radius))
                    {
                        pos = findPos;
                        return true;
                    }
                }
            }
            else
            {
                // Takes a fresh permutation from a pooled list on every call.
                using var _ = ListPool<int>.Get(out var indexes);
                for (int i = 0; i < positions.Count; ++i)
                {
                    indexes.Add(i);
                }
                Shuffle(indexes);
                Vector3 center = BornPointConfig.transform.position;
                foreach (int index in indexes)
                {
                    Vector3 findPos = center + positions[index];
                    if (OccupyCircleChecker(BornPointConfig.seaAreaFlag, findPos, radius))
                    {
                        pos = findPos;
                        return true;
                    }
                }
            }
            pos = default;
            return false;
        }

        /// <summary>
        /// Shuffles in place from the back: each step picks an index with RandomUtils.Next(0, max),
        /// shrinks max, and swaps that element into the slot at the new max.
        /// </summary>
        private static void Shuffle<T>(IList<T> source)
        {
            int max = source.Count;
            for (int i = 0; i < source.Count; ++i)
            {
                int randomIndex = RandomUtils.Next(0, max);
                max--;
                (source[max], source[randomIndex]) = (source[randomIndex], source[max]);
            }
        }
        /// <summary>
        /// Builds the ring layout for an area and circle size, or returns the cached one for the
        /// same four parameters.
        /// </summary>
        private static IReadOnlyList<LayerData> GetCachedLayers(int areaRadius, int circleRadius, Extend.SpirallyPlaceCircleIncrementParameter parameter)
        {
            // The key is a combined hash of the four inputs, so two areas with equal parameters
            // share one layout.
            int key = HashCode.Combine(areaRadius, circleRadius, parameter.ringIntervalIncrement, parameter.space);
            if (!CachedLayersLookup.TryGetValue(key, out var layers))
            {
                int circleDiameter = circleRadius * 2;
                int layerPeriod = circleDiameter + parameter.ringIntervalIncrement;
                // 分层的数量
                int layerCount = (areaRadius - circleRadius - parameter.ringIntervalIncrement) / layerPeriod;
                // 平均之后每个间隔增加的数值
                float averageWidening = (float)(areaRadius - circleRadius - circleDiameter * layerCount) / layerCount;
                // 外接于圆的内接正多边形顶点位置的可放置点
                float perfectRadius = circleRadius + averageWidening;

                // One extra slot holds the single center point in front of the rings.
                var resultLayers = new LayerData[layerCount + 1];
                {
                    // 首层，圆心位置，放置一个
                    resultLayers[0] = new LayerData(
                        new[] { Vector3.zero },
                        0, perfectRadius);
                }

                for (int layerIndex = 0; layerIndex < layerCount; ++layerIndex)
                {
                    float lBound = perfectRadius;
                    // Each band is one circle diameter plus the widening; in the example the bands
                    // are [20, 50), [50, 80) and [80, 110).
                    float uBound = perfectRadius + circleDiameter + averageWidening;

                    // The ring is generated from the band's lower bound, the same value used to
                    // sort it into priority ranges.
                    Vector3[] points = GenCircumscribedPlacePositions(perfectRadius, circleRadius, parameter.space);
                    resultLayers[layerIndex + 1] = new LayerData(points, lBound, uBound);

                    perfectRadius = uBound;
                }

                layers = resultLayers;
                CachedLayersLookup.Add(key, layers);
            }
            return layers;
        }

        /// <summary>
        /// Spreads the point count from MapUtils.CalcCircumscribedPlaceVars evenly around a circle
        /// of the returned radius, stepping by alpha from angle zero.
        /// </summary>
        private static Vector3[] GenCircumscribedPlacePositions(float ringRadius, int circleRadius, int circleSpace)
        {
            MapUtils.CalcCircumscribedPlaceVars(
                ringRadius, circleRadius, circleSpace,
                out float circumscribedRadius, out int numberOfPlacePoints, out double alpha);

            // 旋转圆心的夹角
            double deltaAngle = 0;
            var pointsOutRing = new Vector3[numberOfPlacePoints];
            for (int i = 0; i < numberOfPlacePoints; ++i)
            {
                // Points lie in the XZ plane with y fixed at 0.
                pointsOutRing[i] = new Vector3(
                    (float)Math.Cos(deltaAngle) * circumscribedRadius,
                    0, (float)Math.Sin(deltaAngle) * circumscribedRadius);
                deltaAngle += alpha;
            }
            return pointsOutRing;
        }
    }
}

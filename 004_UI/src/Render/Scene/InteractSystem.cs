/*
 * Finds pairs of nearby units and may start quarrels or brawls between them, and also plays
 * single-unit tease animations on request. Units with an interact handler are bucketed into square
 * grid cells by their rounded x and z. Each Update first moves units between cells, then drops
 * pairings that now span two cells, then tests every pair inside each cell against the sum of
 * their detect radii. A pair that newly overlaps may start a brawl or, failing that, a quarrel
 * through the nested BehaviorManager, which keeps the active behaviors and runs each one's
 * animation frame by frame with UniTask until it times out or is stopped. The four lookups shared
 * by these steps must stay consistent: a unit ID that has a cell or partners must also have a
 * handler.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Random;
using Render.Anim;
using Render.AI;
using UnityEngine;

namespace Render.Scene
{
    public class InteractSystem : SceneSystem, IUpdate
    {
        void IUpdate.Update(float dt)
        {
            // Cells are updated for every unit first, so the later steps compare current cells.
            foreach (var kv in UnitID2HandlerLookup)
            {
                UpdateArea(kv.Value.Unit);
            }

            // UpdateIntersects reads every partner's cell through the indexer, which relies on
            // RemoveFromArea having already dropped departed units from their partners' sets.
            foreach (var kv in UnitID2HandlerLookup)
            {
                UpdateIntersects(kv.Key);
            }

            foreach (var kv in AreaUnitIDsLookup)
            {
                DetectIntersect(kv.Value);
            }
        }

        /// <summary>
        /// A second handler with an already known unit ID is ignored; the unit gets a cell on the
        /// next Update.
        /// </summary>
        public void AddUnitInteractHandler(UnitInteractHandler handler)
        {
            UnitID2HandlerLookup.TryAdd(handler.Unit.ID, handler);
        }

        /// <summary>
        /// Cell membership and pairings are cleared only when the unit was registered.
        /// </summary>
        public void RemoveUnitInteractHandler(UnitInteractHandler handler)
        {
            if (UnitID2HandlerLookup.Remove(handler.Unit.ID))
            {
                RemoveFromArea(handler.Unit);
            }
        }

        /// <summary>
        /// Returns true only when a tease starts; it then ends on its own after the chosen
        /// animation, at most five seconds.
        /// </summary>
        public bool PlayTease(UnitInteractHandler handler)
        {
            return BehaviorMgr.JoinTease(handler);
        }

        /// <summary>
        /// Stops the first active behavior, in list order, that involves the handler; nothing
        /// happens when there is none.
        /// </summary>
        public void BreakupBehavior(UnitInteractHandler handler)
        {
            BehaviorMgr.Breakup(handler);
        }

        /// <summary>
        /// Moves the unit's ID from its old cell list to the new one, and a unit seen for the first
        /// time is only added. Emptied cell lists stay in AreaUnitIDsLookup, and DetectIntersect
        /// skips them because they hold fewer than two IDs.
        /// </summary>
        private void UpdateArea(Unit unit)
        {
            long unitID = unit.ID;
            int newAreaID = GetAreaID(unit.GetComponent<DisplayComp>().Position);

            if (UnitID2AreaIDLookup.TryGetValue(unitID, out int oldAreaID))
            {
                if (oldAreaID == newAreaID)
                {
                    return;
                }

                if (AreaUnitIDsLookup.TryGetValue(oldAreaID, out List<long> oldAreaUnitIDs))
                {
                    SwapRemove(oldAreaUnitIDs, unitID);
                }
            }

            UnitID2AreaIDLookup[unitID] = newAreaID;
            if (!AreaUnitIDsLookup.TryGetValue(newAreaID, out List<long> newAreaUnitIDs))
            {
                newAreaUnitIDs = new List<long>();
                AreaUnitIDsLookup.Add(newAreaID, newAreaUnitIDs);
            }

            newAreaUnitIDs.Add(unitID);
        }

        /// <summary>
        /// Drops this unit's pairings with units now in a different cell, on both sides. Pairs
        /// inside one cell are left for DetectIntersect to test by distance, so units in different
        /// cells are never paired, however close they stand.
        /// </summary>
        private void UpdateIntersects(long unitID)
        {
            HashSet<long> intersects = GetIntersectUnitIDs(unitID);

            /////////////////////////////////////
            //// Checks if existing intersects is still intersecting
            /////////////////////////////////////

            if (intersects == null || intersects.Count <= 0)
            {
                return;
            }

            // Units with no partners returned above; the indexer works here because any unit with
            // partners was given a cell by UpdateArea.
            int thisAreaID = UnitID2AreaIDLookup[unitID];

            // IDs to drop are collected first and removed after the loop, since the set being
            // enumerated cannot be changed inside the foreach.
            using (ListPool<long>.Get(out List<long> exceptList))
            {
                foreach (long intersectUnitID in intersects)
                {
                    int intersectAreaID = UnitID2AreaIDLookup[intersectUnitID];

                    if (thisAreaID == intersectAreaID)
                    {
                        continue;
                    }

                    exceptList.Add(intersectUnitID);
                    GetIntersectUnitIDs(intersectUnitID)?.Remove(unitID);
                }

                if (exceptList.Count > 0)
                {
                    intersects.ExceptWith(exceptList);
                }
            }
        }

        /// <summary>
        /// Removes the unit from its cell and from every partner's set, then empties its own set. A
        /// unit without a cell returns early; it cannot have partners, because pairings are only
        /// made between IDs in a cell list.
        /// </summary>
        private void RemoveFromArea(Unit unit)
        {
            long unitID = unit.ID;

            if (!UnitID2AreaIDLookup.Remove(unitID, out int areaID))
            {
                return;
            }

            if (AreaUnitIDsLookup.TryGetValue(areaID, out List<long> areaUnitIDs))
            {
                SwapRemove(areaUnitIDs, unitID);
            }

            if (UnitID2IntersectUnitIDsLookup.Remove(unitID, out HashSet<long> intersectUnitIDs))
            {
                foreach (long intersectUnitID in intersectUnitIDs)
                {
                    GetIntersectUnitIDs(intersectUnitID)?.Remove(unitID);
                }

                intersectUnitIDs.Clear();
            }
        }

        /// <summary>
        /// Tests each unordered pair in one cell exactly once: i runs up to the second-to-last ID
        /// and j starts after it. For n IDs that is n(n-1)/2 tests, e.g. 4 IDs give 6.
        /// </summary>
        private void DetectIntersect(IReadOnlyList<long> unitIDs)
        {
            if (unitIDs.Count < 2)
            {
                return;
            }

            for (int i = 0, sub = 1, imax = unitIDs.Count - 1; i < imax; i++)
            {
                long unitID1 = unitIDs[i];
                UnitInteractHandler handler1 = UnitID2HandlerLookup[unitID1];
                Vector3 position1 = handler1.Unit.GetComponent<DisplayComp>().Position;
                float radius1 = handler1.InteractConfig.quarrelAndBrawlDetectRadius;

                for (int j = i + sub, jmax = unitIDs.Count; j < jmax; j++)
                {
                    long unitID2 = unitIDs[j];
                    UnitInteractHandler handler2 = UnitID2HandlerLookup[unitID2];
                    Vector3 position2 = handler2.Unit.GetComponent<DisplayComp>().Position;
                    float radius2 = handler2.InteractConfig.quarrelAndBrawlDetectRadius;

                    // Squared lengths avoid a square root. Example: radii 1.5 and 1 give a
                    // threshold of 2.5 squared, 6.25; units 2 apart (4 squared) overlap, while
                    // units exactly 2.5 apart do not, since the test is strict.
                    float sqrDistance = (position1 - position2).sqrMagnitude;
                    float sqrRadius = (radius1 + radius2) * (radius1 + radius2);

                    if (sqrDistance < sqrRadius)
                    {
                        // Add returns true only when a pair starts to overlap, so a brawl or
                        // quarrel is tried once per new overlap; a failed roll is not retried
                        // until the pair separates and meets again.
                        if (GetIntersectUnitIDs(unitID1, true).Add(unitID2))
                        {
                            GetIntersectUnitIDs(unitID2, true).Add(unitID1);

                            // Nothing starts while any unit in this cell is already in a quarrel
                            // or brawl. A brawl is tried first, and a quarrel only if the brawl
                            // does not start.
                            if (BehaviorMgr.MatchBehaviorUnitCount(unitIDs, UnitInteractType.Quarrel | UnitInteractType.Brawl) == 0
                                && !BehaviorMgr.JoinBrawl(handler1, handler2))
                            {
                                BehaviorMgr.JoinQuarrel(handler1, handler2);
                            }
                        }
                    }
                    else
                    {
                        // create is false so that no empty sets are made for units that were never
                        // paired; the pairing is removed in both directions.
                        HashSet<long> intersectUnitIDs = GetIntersectUnitIDs(unitID1, false);
                        if (intersectUnitIDs != null && intersectUnitIDs.Remove(unitID2))
                        {
                            GetIntersectUnitIDs(unitID2, false)?.Remove(unitID1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the unit's partner set, or null when it has none and create is false.
        /// </summary>
        private HashSet<long> GetIntersectUnitIDs(long unitID, bool create = false)
        {
            if (!UnitID2IntersectUnitIDsLookup.TryGetValue(unitID, out HashSet<long> intersectUnitIDs) && create)
            {
                intersectUnitIDs = new HashSet<long>();
                UnitID2IntersectUnitIDsLookup.Add(unitID, intersectUnitIDs);
            }

            return intersectUnitIDs;
        }

        private const int AREA_SIZE = 8;

        /// <summary>
        /// Packs a cell column and row into one int. Example: position (17.4, 0, 35.6) rounds to 17
        /// and 36, dividing by AREA_SIZE gives 2 and 4, and the ID is 2 * 10000 + 4 = 20004.
        /// </summary>
        private static int GetAreaID(Vector3 pos)
        {
            int x = (int)Mathf.Round(pos.x) / AREA_SIZE;
            int z = (int)Mathf.Round(pos.z) / AREA_SIZE;

            return (x * 10000) + z;
        }

        /// <summary>
        /// After the linear IndexOf, removes the value in constant time by moving the last item
        /// into its slot, so order is not kept: removing b from [a, b, c, d] leaves [a, d, c]. A
        /// missing value is ignored.
        /// </summary>
        private static void SwapRemove(List<long> list, long value)
        {
            int index = list.IndexOf(value);
            if (index < 0)
            {
                return;
            }

            var lastIndex = list.Count - 1;
            if (index != lastIndex)
            {
                list[index] = list[lastIndex];
            }

            list.RemoveAt(lastIndex);
        }

        /// <summary>
        /// Maps a unit ID to its handler; these are the units this system tracks.
        /// </summary>
        readonly Dictionary<long, UnitInteractHandler> UnitID2HandlerLookup = new Dictionary<long, UnitInteractHandler>();
        /// <summary>
        /// Maps a cell ID to the IDs of the units in that cell, in no fixed order.
        /// </summary>
        readonly Dictionary<int, List<long>> AreaUnitIDsLookup = new Dictionary<int, List<long>>();
        /// <summary>
        /// Maps a unit ID to its current cell, as set by UpdateArea.
        /// </summary>
        readonly Dictionary<long, int> UnitID2AreaIDLookup = new Dictionary<long, int>();
        /// <summary>
        /// Maps a unit ID to the IDs it currently overlaps; kept symmetric, so if A lists B then B
        /// lists A.
        /// </summary>
        readonly Dictionary<long, HashSet<long>> UnitID2IntersectUnitIDsLookup = new Dictionary<long, HashSet<long>>();
        private readonly BehaviorManager BehaviorMgr = new BehaviorManager();

        private class BehaviorManager
        {
            /// <summary>
            /// Counts the given units' handlers that take part in an active behavior sharing any
            /// flag with type. A unit in two matching behaviors counts twice, and a tease adds at
            /// most one, since its handler2 is null. The IDs are copied into a pooled set for quick
            /// lookups.
            /// </summary>
            public int MatchBehaviorUnitCount(IReadOnlyCollection<long> unitIDs, UnitInteractType type)
            {
                int count = 0;
                if (Behaviors.Count > 0)
                {
                    using (HashSetPool<long>.Get(out HashSet<long> unitIDLookup))
                    {
                        unitIDLookup.UnionWith(unitIDs);
                        foreach (Behavior behavior in Behaviors)
                        {
                            if ((type & behavior.interactType) != 0)
                            {
                                if (behavior.handler1 != null && unitIDLookup.Contains(behavior.handler1.Unit.ID))
                                {
                                    count++;
                                }

                                if (behavior.handler2 != null && unitIDLookup.Contains(behavior.handler2.Unit.ID))
                                {
                                    count++;
                                }
                            }
                        }
                    }
                }

                return count;
            }

            /// <summary>
            /// Runs its checks in order and stops at the first failure: each handler must accept a
            /// quarrel and stand outside every restricted area, and then a random roll must pass.
            /// quarrelProbability is on a 0 to 10000 scale, so at 2500 only rolls under 2500 go on.
            /// Probability, animations and duration come from handler1's config only. On success
            /// the behavior is recorded and its animation is started without waiting, so true is
            /// returned at once.
            /// </summary>
            public bool JoinQuarrel(UnitInteractHandler handler1, UnitInteractHandler handler2)
            {
                if (!handler1.CheckInteract(UnitInteractType.Quarrel))
                {
                    return false;
                }

                if (UnitInteractRestrictedArea.InAnyArea(handler1.Unit.GetComponent<DisplayComp>().Position))
                {
                    return false;
                }

                if (!handler2.CheckInteract(UnitInteractType.Quarrel))
                {
                    return false;
                }

                if (UnitInteractRestrictedArea.InAnyArea(handler2.Unit.GetComponent<DisplayComp>().Position))
                {
                    return false;
                }

                var config = handler1.InteractConfig;
                if (RandomUtils.Range(0, 10000) >= config.quarrelProbability)
                {
                    return false;
                }

                var behavior = new Behavior
                {
                    interactType = UnitInteractType.Quarrel, handler1 = handler1, handler2 = handler2
                };
                Behaviors.Add(behavior);

                ShowAsync(behavior, config.quarrelAnim1, config.quarrelAnim2, config.quarrelDuration).Forget();

                return true;
            }

            /// <summary>
            /// At least one of the two units must be drunk; after that the checks follow
            /// JoinQuarrel, using the brawl settings.
            /// </summary>
            public bool JoinBrawl(UnitInteractHandler handler1, UnitInteractHandler handler2)
            {
                if (!handler1.IsDrunk && !handler2.IsDrunk)
                {
                    return false;
                }

                if (!handler1.CheckInteract(UnitInteractType.Brawl))
                {
                    return false;
                }

                if (UnitInteractRestrictedArea.InAnyArea(handler1.Unit.GetComponent<DisplayComp>().Position))
                {
                    return false;
                }

                if (!handler2.CheckInteract(UnitInteractType.Brawl))
                {
                    return false;
                }

                if (UnitInteractRestrictedArea.InAnyArea(handler2.Unit.GetComponent<DisplayComp>().Position))
                {
                    return false;
                }

                var config = handler1.InteractConfig;
                if (RandomUtils.Range(0, 10000) >= config.brawlProbability)
                {
                    return false;
                }

                var behavior = new Behavior
                {
                    interactType = UnitInteractType.Brawl, handler1 = handler1, handler2 = handler2
                };
                Behaviors.Add(behavior);

                ShowAsync(behavior, config.brawlAnim1, config.brawlAnim2, config.brawlDuration).Forget();

                return true;
            }

            /// <summary>
            /// Starts a tease for one unit if it accepts one and its config lists at least one
            /// animation name.
            /// </summary>
            public bool JoinTease(UnitInteractHandler handler)
            {
                if (!handler.CheckInteract(UnitInteractType.Tease))
                {
                    return false;
                }

                var animNames = handler.InteractConfig.teaseAnimNames;
                if (animNames == null || animNames.Length <= 0)
                {
                    return false;
                }

                var behavior = new Behavior
                {
                    interactType = UnitInteractType.Tease, handler1 = handler,
                };
                Behaviors.Add(behavior);

                ShowTeaseAsync(behavior, animNames, 5f).Forget();

                return true;
            }

            public void Breakup(UnitInteractHandler handler)
            {
                Behavior target = null;
                foreach (Behavior bh in Behaviors)
                {
                    if (bh.handler1 == handler || bh.handler2 == handler)
                    {
                        target = bh;
                        break;
                    }
                }

                if (target != null)
                {
                    Stop(target);
                }
            }

            /// <summary>
            /// Turns both units toward each other's position as taken at the start, waits until
            /// neither is still rotating, and plays their animations. It then adds up frame deltas
            /// until duration has passed and calls Stop. A stop flag seen on any frame ends the
            /// task at once; in that case Stop has already ended both interactions.
            /// </summary>
            private async UniTaskVoid ShowAsync(Behavior behavior, string handler1Anim, string handler2Anim,
                float duration)
            {
                UnitInteractHandler handler1 = behavior.handler1;
                UnitInteractHandler handler2 = behavior.handler2;
                UnitInteractType interactType = behavior.interactType;

                handler1.StartInteract(interactType);
                handler2.StartInteract(interactType);

                var handler1DisplayComp = handler1.Unit.GetComponent<DisplayComp>();
                var handler2DisplayComp = handler2.Unit.GetComponent<DisplayComp>();
                var rotateHandle1 = handler1.Unit.GetComponent<MovementComp>()
                    .RotateTo(handler2DisplayComp.Position, 180);
                var rotateHandle2 = handler2.Unit.GetComponent<MovementComp>()
                    .RotateTo(handler1DisplayComp.Position, 180);

                while (rotateHandle1.IsRotating || rotateHandle2.IsRotating)
                {
                    if (behavior.stop)
                    {
                        return;
                    }

                    await UniTask.NextFrame();
                }

                handler1DisplayComp.PlayAnim(handler1Anim);
                handler2DisplayComp.PlayAnim(handler2Anim);

                var elapsed = 0f;
                while (elapsed < duration)
                {
                    if (behavior.stop)
                    {
                        return;
                    }

                    elapsed += Time.deltaTime;

                    await UniTask.NextFrame();
                }

                Stop(behavior);
            }

            /// <summary>
            /// Plays one of the names chosen at random and waits for the shorter of that
            /// animation's duration and the duration argument. With JoinTease's cap of 5, a 3.2 s
            /// animation ends after 3.2 s and an 8 s one after 5 s. If PlayAnim returns null, the
            /// behavior stops at once.
            /// </summary>
            private async UniTaskVoid ShowTeaseAsync(Behavior behavior, string[] animNames, float duration)
            {
                UnitInteractHandler handler1 = behavior.handler1;
                handler1.StartInteract(UnitInteractType.Tease);

                string anim = animNames[RandomUtils.Range(0, animNames.Length)];
                IPlayableState playableState = handler1.Unit.GetComponent<DisplayComp>().PlayAnim(anim);
                if (playableState != null)
                {
                    var time = Mathf.Min(playableState.Duration, duration);
                    var elapsed = 0f;
                    while (elapsed < time)
                    {
                        if (behavior.stop)
                        {
                            return;
                        }

                        elapsed += Time.deltaTime;
                        await UniTask.NextFrame();
                    }
                }

                Stop(behavior);
            }

            /// <summary>
            /// Remove succeeds only once per behavior, so EndInteract runs at most once even when a
            /// timeout and a Breakup both reach Stop. Setting stop makes the running animation task
            /// return at its next check.
            /// </summary>
            private void Stop(Behavior behavior)
            {
                if (Behaviors.Remove(behavior))
                {
                    behavior.handler1?.EndInteract();
                    behavior.handler2?.EndInteract();
                    behavior.stop = true;
                }
            }

            /// <summary>
            /// Active behaviors in the order they started; Breakup searches them in this order.
            /// </summary>
            private readonly List<Behavior> Behaviors = new List<Behavior>();

            /// <summary>
            /// One running interaction; handler2 is null for a tease.
            /// </summary>
            private class Behavior
            {
                public UnitInteractType interactType;
                public UnitInteractHandler handler1;
                public UnitInteractHandler handler2;
                public bool stop;
            }
        }
    }
}

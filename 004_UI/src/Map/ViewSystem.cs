/*
 * Scene system that stores view rectangles and marching-troop segments by ID and tells each view's
 * ViewComp which troops cross it. A troop counts only if its segment intersects the view and the
 * sea areas match. Adding or moving a view checks it against all troops; adding a troop checks it
 * against all views; removing a troop tells every view to drop it. Always-watch requests go to the
 * player's unit in expedition scenes or to the player's city otherwise, a choice fixed at
 * InitFromData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Geo;
using UnityEngine;

namespace Map
{
    [Name("ViewSystem")]
    public sealed class ViewSystem : SceneSystem, IViewSystem
    {
        /// <summary>
        /// Set once during init; it picks whether playerID is looked up as a unit or as a city.
        /// </summary>
        private bool mIsExpd;
        protected override async Task<bool> InitFromData()
        {
            if (!await base.InitFromData())
                return false;

            mIsExpd = Scene.SceneMode == SceneMode.Expd;
            return true;
        }

        public void AddAlwaysWatch(long playerID, long unitID)
        {
            if (mIsExpd)
            {
                // In expedition scenes the player ID is used directly as a unit ID.
                var unit = GetSystem<UnitSystem>().GetUnit(playerID);
                unit?.GetComponent<ViewComp>()?.AddAlwaysWatch(unitID);
            }
            else
            {
                var city = GetSystem<CitySystem>()?.GetCity(playerID);
                city?.GetComponent<ViewComp>()?.AddAlwaysWatch(unitID);
            }
        }

        public void RemoveAlwaysWatch(long playerID, long unitID)
        {
            if (mIsExpd)
            {
                var unit = GetSystem<UnitSystem>().GetUnit(playerID);
                unit?.GetComponent<ViewComp>()?.RemoveAlwaysWatch(unitID);
            }
            else
            {
                var city = GetSystem<CitySystem>()?.GetCity(playerID);
                city?.GetComponent<ViewComp>()?.RemoveAlwaysWatch(unitID);
            }
        }

        private Dictionary<long, Rect> mViews = new Dictionary<long, Rect>();
        /// <summary>
        /// Replaces any stored rect with the same ID, then looks for crossing troops. Recalculation
        /// only adds troop IDs; troops that no longer cross after a move are not removed here.
        /// </summary>
        public void AddView(long viewID, Rect rect, SeaAreaFlag seaArea)
        {
            mViews[viewID] = rect;
            CalcViewMarchLines(viewID, rect, seaArea);
        }

        public void RemoveView(long viewID)
        {
            // Only forgets the rect; the view's ViewComp keeps the troop IDs it already holds.
            mViews.Remove(viewID);
        }

        public void UpdateViewPos(long viewID, Rect rect, SeaAreaFlag seaArea)
        {
            mViews[viewID] = rect;
            CalcViewMarchLines(viewID, rect, seaArea);
        }

        private Dictionary<long, Segment> mMarchTroops = new Dictionary<long, Segment>();
        public void AddMarchTroop(long troopID, Segment segment, SeaAreaFlag seaArea)
        {
            mMarchTroops[troopID] = segment;
            CalcViewMarchLines(troopID, segment, seaArea);
        }

        /// <summary>
        /// An unknown troop ID returns without notifying anyone; otherwise every registered view is
        /// told to drop it, including views it never crossed.
        /// </summary>
        public void RemoveMarchTroop(long troopID, SeaAreaFlag seaArea)
        {
            if (!mMarchTroops.Remove(troopID))
                return;

            var unitSys = GetSystem<UnitSystem>();
            foreach (var viewID in mViews.Keys)
            {
                var view = unitSys.GetUnit(viewID);
                view?.GetComponent<ViewComp>()?.RemoveMarchTroopId(troopID);
            }
        }

        /// <summary>
        /// Rect overload, for a view: gathers every troop whose segment intersects the rect. Troops
        /// that are not loaded or whose OriginSeaArea does not match are skipped. The set is passed
        /// in one call, even when it is empty.
        /// </summary>
        private void CalcViewMarchLines(long unitID, Rect rect, SeaAreaFlag seaArea)
        {
            var junctionIDs = new HashSet<long>();
            var unitSys = GetSystem<UnitSystem>();
            foreach (var kv in mMarchTroops)
            {
                if (RectEx.RectIntersects(rect, kv.Value))
                {
                    var unit = unitSys.GetUnit(kv.Key);
                    if (unit == null)
                        continue;
                    
                    if (!SeaAreaConst.IsMatched(seaArea, unit.OriginSeaArea))
                        continue;

                    junctionIDs.Add(kv.Key);
                }
            }

            var view = GetSystem<UnitSystem>().GetUnit(unitID);
            view?.GetComponent<ViewComp>()?.AddMarchTroopIds(junctionIDs);
        }

        /// <summary>
        /// Segment overload, for a troop: the troop's sea area is matched against each intersecting
        /// view's OriginSeaArea, and matching views add the troop one ID at a time.
        /// </summary>
        private void CalcViewMarchLines(long unitID, Segment segment, SeaAreaFlag seaArea)
        {
            var unitSys = GetSystem<UnitSystem>();
            foreach (var kv in mViews)
            {
                if (RectEx.RectIntersects(kv.Value, segment))
                {
                    var view = unitSys.GetUnit(kv.Key);
                    if (view == null)
                        continue;

                    if (!SeaAreaConst.IsMatched(seaArea, view.OriginSeaArea))
                        continue;

                    view.GetComponent<ViewComp>()?.AddMarchTroopId(unitID);
                }
            }
        }
    }
}

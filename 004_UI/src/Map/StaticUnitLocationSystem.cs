/*
 * Keeps the scene's static-unit tables, loaded by scene name, together with a live map from each
 * static unit's config ID to the unit ID now in the scene. InitFromData fills the location and
 * type tables after base initialization succeeds, and OnUnitEnter and OnUnitExit maintain the live
 * map. Lookups return a unit, a fixed location, or the location of a given type nearest to the
 * player's city.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Logic;
using Map;
using Network;
using UnityEngine;
using GameCommon;
using alteria;
using UI;
using Utils;

namespace Map
{
    public class StaticUnitLocationSystem: SceneSystem
    {
        // static unit location table<cfgID,location(客户端世界坐标系下的)>
        private IReadOnlyDictionary<long, Vector3> mStaticUnitLocations;
        // key : 建筑类型， values : 该类型的cfgID集合
        private IReadOnlyDictionary<int, HashSet<long>> mUnitTypeUIDs;
        // key ; 建筑类型， values : 该类型的cfgID集合
        private IReadOnlyDictionary<int, HashSet<long>> mTypeIdUIDs;
        /// <summary>
        /// Maps config ID to runtime unit ID for the static units currently in the scene.
        /// </summary>
        private Dictionary<long, long> mStaticCfgIdToUnitId = new Dictionary<long, long>();
        protected override async Task<bool> InitFromData()
        {
            if (!await base.InitFromData())
            {
                return false;
            }
            
            string sceneName = Scene.SceneConfig.SceneName;
            // The tables stay unset if base initialization fails, so the lookups below expect
            // InitFromData to have succeeded.
            mStaticUnitLocations = StaticUnitInfoUtils.GetStaticUnitLocations(sceneName);
            mUnitTypeUIDs = StaticUnitInfoUtils.GetUnitTypeUIDs(sceneName);
            mTypeIdUIDs = StaticUnitInfoUtils.GetTypeIdUIDs(sceneName);
            return true;
        }
        
        public override void OnUnitEnter(Unit unit)
        {
            base.OnUnitEnter(unit);
            if (unit.IsStaticUnit)
            {
                long cfgID = unit.StaticUnitCfgID;
                if (mStaticCfgIdToUnitId.ContainsKey(cfgID))
                {
                    Logger.Warn($"Error duplicated StaticUnit:{cfgID} {unit.ID}", false);
                    return;
                }
                mStaticCfgIdToUnitId[cfgID] = unit.ID;
                if (Scene.SceneMode == SceneMode.Expd)
                {
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.ExpdMonumentEntered, unit);
                }
                
            }
        }
        
        public override void OnUnitExit(Unit unit)
        {
            base.OnUnitExit(unit);
            
            if (unit.IsStaticUnit)
            {
                long cfgID = unit.StaticUnitCfgID;
                // The mapping is removed by config ID.
                mStaticCfgIdToUnitId.Remove(cfgID);
            }
        }
        
        public Unit GetStaticUnitByCfgID(long staticUnitCfgID)
        {
            if (!mStaticCfgIdToUnitId.TryGetValue(staticUnitCfgID, out long unitId))
            {
                return null;
            }
            return GetSystem<UnitSystem>().GetUnit(unitId);
        }

        public Vector3 GetStaticUnitLocation(int staticUnitID)
        {
            // The int ID is widened to the long key; an unknown ID yields Vector3.zero.
            if (mStaticUnitLocations.TryGetValue(staticUnitID, out Vector3 location))
            {
                return location;
            }

            return Vector3.zero;
            
        }
        
        public bool GetNearestPositionByTypeID(long typeID, out Vector3 retPos)
        {
            if (Logic.G.City == null)
            {
                retPos = Vector3.zero;
                return false;
            }
            
            Vector3 CastlePos = Logic.G.City.Position;
            float minDis = float.MaxValue;
            retPos = Vector3.zero;
            
            // Scans every config ID of the type and keeps the location with the smallest
            // straight-line distance from the city; IDs that have no location are skipped.
            if (mTypeIdUIDs.TryGetValue((int)typeID, out HashSet<long> uids))
            {
                foreach (var uid in uids)
                {
                    if (mStaticUnitLocations.TryGetValue(uid, out Vector3 pos))
                    {
                        float nowDis = Vector3.Distance(CastlePos, pos); 
                        if (nowDis < minDis)
                        {
                            minDis = nowDis;
                            retPos = pos;
                        }
                    }
                }
            }
            

            // Success is judged by retPos differing from zero, so having no city, no entry for the
            // type or no member with a location all give false.
            return retPos != Vector3.zero;
        }
        
    }
    
    
}

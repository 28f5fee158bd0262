/*
 * Keeps one client-side map unit for each union map mark of the current server and scene, and
 * rebuilds, replaces or moves those units when union mark events arrive. Initialize creates the
 * unit builder, then OnSceneLoaded caches the server id before building any unit, because every
 * creation checks marks against that id. mMarkToUnitID links mark ids to unit ids so that later
 * events can find a mark's unit. Destroy drops every event registration this system made.
 */
using alteria;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using Logic;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Map
{
    public class MapMarkSystem : SceneSystem
    {
        /// <summary>
        /// Shared by every mark unit; it gives UnitSystem the unit type, the config source and the
        /// components to attach.
        /// </summary>
        private MapMarkUnitBuilder mUnitBuilder;

        //当前服
        private int mServerId;
        public override void Initialize()
        {
            base.Initialize();
            mUnitBuilder = new MapMarkUnitBuilder();
        }

        /// <summary>
        /// The server id is read before the first build because CreateMapMarkUnit rejects marks
        /// from any other server.
        /// </summary>
        public override void OnSceneLoaded()
        {
            mServerId = Scene.ServerID;
            CreateAllUnionMapMarkUnits();
            EventMgr.I.RegisterEvent<System.Collections.Generic.List<long>>(TEventType.OnDelUnionMapMark, OnDelUnionMapMark, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionMapMarks, OnRefreshUnionMapMarks, this);
            EventMgr.I.RegisterEvent<long, MapMarkData>(TEventType.OnUpdateUnionMapMark, OnUpdateUnionMapMark, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnUpdateUnionMapMarkInfo, OnUpdateUnionMapMarkInfo, this);
        }

        private void OnRefreshUnionMapMarks()
        {
            DelAllMapMarkUnit();
            CreateAllUnionMapMarkUnits();
        }

        private void OnDelUnionMapMark(System.Collections.Generic.List<long> ids)
        {
            foreach (var id in ids)
            {
                DelMapMarkUnit(id);
            }
        }

        /// <summary>
        /// An id that is already mapped loses its old unit first, so the mark ends up with one unit
        /// built from the new data.
        /// </summary>
        private void OnUpdateUnionMapMark(long id, MapMarkData data)
        {
            if (mMarkToUnitID.Keys.Contains(id))
            {
                DelMapMarkUnit(id);
            }

            CreateMapMarkUnit(data);
        }
		
        /// <summary>
        /// With refresh set, the unit is rebuilt from the data UnionMeta now holds. Otherwise only
        /// the position changes, and a mark with no coord goes to the origin. An unmapped id gives
        /// unit id 0, and nothing moves if UnitSystem has no such unit.
        /// </summary>
        private void OnUpdateUnionMapMarkInfo(long newId, bool refresh)
        {
            if (refresh)
            {
                DelMapMarkUnit(newId);
                var newMapMarkData = G.Player.GetMeta<UnionMeta>().GetMapMarkData(newId);
                CreateMapMarkUnit(newMapMarkData);
                return;
            }
            //NOTE coord变化在其他事件
            var data = G.Player.GetMeta<UnionMeta>().GetMapMarkData(newId);
            var unitId = mMarkToUnitID.GetValueOrDefault(newId);
            var unit = GetSystem<UnitSystem>().GetUnit(unitId);
            if(unit != null)
            {
                unit.Position = data.coord?.Pos3 ?? Vector3.zero;
            }
        }

        public override Task Destroy(bool removeFromDB)
        {
            EventMgr.I.UnregisterEvent(this);
            return base.Destroy(removeFromDB);
        }


        private void CreateAllUnionMapMarkUnits()
        {
            if (G.Player == null)
            {
                return;
            }
            // Asks UnionMeta only for the marks of this server and this scene.
            var data = G.Player.GetMeta<UnionMeta>().FillMapMarkData(mServerId, Scene.ID);
            foreach (var itemData in data)
            {
                CreateMapMarkUnit(itemData);
            }
        }

        private void DelAllMapMarkUnit()
        {
            foreach (var unitId in mMarkToUnitID.Values)
            {
                var unit = GetSystem<UnitSystem>().GetUnit(unitId);
                if (unit != null)
                {
                    GetSystem<UnitSystem>().RemoveUnit(unitId);
                }
            }
        }

        /// <summary>
        /// An unknown mark id falls back to unit id 0, and a unit is removed only while UnitSystem
        /// still holds it.
        /// </summary>
        private void DelMapMarkUnit(long markID)
        {
            var unitId = mMarkToUnitID.GetValueOrDefault(markID);
            var unit = GetSystem<UnitSystem>().GetUnit(unitId);
            if (unit != null)
            {
                GetSystem<UnitSystem>().RemoveUnit(unitId);
            }
        }

        /// <summary>
        /// Null data, or a mark from another server, produces no unit. A missing coord becomes a
        /// coord at the origin.
        /// </summary>
        private void CreateMapMarkUnit(MapMarkData markData)
        {
            if (markData == null || !markData.IsServerMatched(mServerId))
            {
                return;
            }
            UnitInfo unitInfo = new UnitInfo()
            {
                typeID = markData.cfgId,
                ownerID = 0,
                position = markData.coord ?? new Coord() {Pos3 = Vector3.zero}
            };
            var unit = GetSystem<UnitSystem>()?.CreateClientUnit(GameCommon.Const.CUnitType.MAP_MARK, unitInfo.typeID, G.CurSeaArea, unitInfo, mUnitBuilder);
            if (unit != null)
            {
                // Overwrites any earlier mapping for this mark and stores the mark id on the
                // MapMarkComp that the builder attached.
                mMarkToUnitID[markData.id] = unit.ID;
                unit.GetComponent<MapMarkComp>().ShowMarkID = markData.id;
            }
        }

        private System.Collections.Generic.Dictionary<long, long> mMarkToUnitID = new System.Collections.Generic.Dictionary<long, long>();
        /// <summary>
        /// Registers DisplayComp and MapMarkComp, which is why every created unit has a MapMarkComp
        /// to read. Configs are looked up in CMapMark by the mark's cfgId.
        /// </summary>
        private class MapMarkUnitBuilder : UnitBuilder.UnitBuilderBase
        {
            public override int UnitType()
            {
                return GameCommon.Const.CUnitType.MAP_MARK;
            }

            public override GameCommon.Cfg.IUnitConfigBase GetUnitConfig(int typeid)
            {
                return GameCommon.Cfg.CMapMark.I(typeid);
            }

            protected override void RegisterUnitCompTypes()
            {
                base.RegisterCompType<DisplayComp>();
                base.RegisterCompType<MapMarkComp>();
            }
        }
    }
}

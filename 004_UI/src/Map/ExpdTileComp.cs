/*
 * Mirrors an expedition tile's server info on the client and keeps the garrison leader troop set
 * up around it. A scene notify replaces the whole info and fires an event with the tile ID. On
 * entering the scene the leader troop named in the info gets a dynamic obstacle radius and the
 * defend leader troop's display is refreshed; on exit that radius is cleared again. When the
 * defending leader changes, the radius and the display refresh move from the old troop to the new
 * one.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using Logic;
using UI;
namespace Map
{
    /// <summary>
    /// ExpdTile单位的Component
    /// </summary>
    public sealed class ExpdTileComp : UnitComp
    {
        private alteria.ExpdTileUnitInfo mExpdTileUnitInfo;

        #region Event

        public void OnDefendUnionChanged(long defendUnionId)
        {
            
        }
        
        public void OnExpdInfluenceNumericChanged()
        {
            
        }
        
        #endregion

        #region MsgHandle

        [MsgHandler(MsgScopeType.Scene)]
        private void OnExpdTileUnitInfoChangeNtf(alteria.ExpdTileUnitInfoChangeNtf ntf)
        {
            Logger.Debug("OnExpdTileUnitInfoChangeNtf");
            mExpdTileUnitInfo = ntf.tileUnitInfo;
            // The event is raised after the swap, so TileID here is the new info's value.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnTileUnitInfoChanged, TileID);
        }
        #endregion

        #region Public API

        /// <summary>
        /// 据点的静态配置tileid
        /// </summary>
        public int TileID => mExpdTileUnitInfo.tileID;

        /// <summary>
        /// 据点运行时状态（该接口只能在scene内使用，客户端暂时不支持全局服查看）
        /// </summary>
        public alteria.ExpdTileInfo TileInfo=> GetSystem<ExpdTileSystem>().GetTileInfo(TileID);

        public long GarrisonUnionID
        {
            get => mExpdTileUnitInfo.garrisonUnionID;
            private set => mExpdTileUnitInfo.garrisonUnionID = value;
        }
        public long LeaderTroopID => mExpdTileUnitInfo.leaderTroopID;
        public long LeaderPlayerID => mExpdTileUnitInfo.leaderPlayerID;
        public long InfluenceEndTime => mExpdTileUnitInfo.influenceEndTime;
        public long InfluenceUpdateSpeed => mExpdTileUnitInfo.influenceUpdateSpeed;

        /// <summary>
        /// A building type counts as present once it has a key, whatever count is stored under it.
        /// </summary>
        public bool HasBuilding => CUnitType.sExpdBuildingTypes.Any(unitType => mExpdTileUnitInfo.managedUnitCount.ContainsKey(unitType)
        );

        /// <summary>
        /// Missing unit types read as 0.
        /// </summary>
        public int GetManagedUnitCount(int unitType) =>
            mExpdTileUnitInfo.managedUnitCount.GetValueOrDefault(unitType);

        #endregion
        
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mExpdTileUnitInfo = unitInfo.expdTileUnitInfo;
        }

        public override void EnterScene()
        {
            base.EnterScene();
            OnEnterScene();

            // A leader ID of 0 means no garrison leader; a troop not found in UnitSystem is
            // skipped through the null checks.
            var tileLeaderTroopID = LeaderTroopID;
            if (tileLeaderTroopID != 0)
            {
                Unit leaderTroop = GetSystem<UnitSystem>()?.GetUnit(tileLeaderTroopID);
            
                
                //驻守队伍需要自带动态避障
                leaderTroop?.GetComponent<ObstacleComp>()?.SetDynamicRangeRadius(GameCommon.Cfg.CConstCfg.Instance.KVKTroopRange);
            }
            
            // Fired last, after the leader troop has been set up.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnTileUnitEnter, TileID);
        }

        public override void ExitScene()
        {
            base.ExitScene();
            
            var tileLeaderTroopID = LeaderTroopID;
            if (tileLeaderTroopID != 0)
            {
                Unit leaderTroop = GetSystem<UnitSystem>()?.GetUnit(tileLeaderTroopID);
                
                
                //驻守队伍需要自带动态避障
                leaderTroop?.GetComponent<ObstacleComp>()?.SetDynamicRangeRadius(null);
            }
        }

        // 驻守领袖变更，适时修改避障参数
        public void OnDefendLeaderTroopChanged(long oldLeaderTroopID, long newLeaderTroopID) {
            Logger.InfoFormat("OnDefendLeaderTroopChanged: tileID={0} GarrisonUnionID={1}", TileID, GarrisonUnionID);
            // If the same troop is passed as old and new, its radius is first cleared and then set
            // again, so it ends up with the range.
            if(oldLeaderTroopID != 0) {
                Unit oldLeaderTroop = GetSystem<UnitSystem>()?.GetUnit(oldLeaderTroopID);
                oldLeaderTroop?.GetComponent<ObstacleComp>()?.SetDynamicRangeRadius(null);
                oldLeaderTroop?.GetComponent<TroopComp>()?.UpdateDisplayVisible();
            }

            if (newLeaderTroopID != 0) {
                Unit newLeaderTroop = GetSystem<UnitSystem>()?.GetUnit(newLeaderTroopID);
                //驻守队伍需要自带动态避障
                newLeaderTroop?.GetComponent<ObstacleComp>()?.SetDynamicRangeRadius(GameCommon.Cfg.CConstCfg.Instance.KVKTroopRange);
                newLeaderTroop?.GetComponent<TroopComp>()?.UpdateDisplayVisible();
            }
        }

        private void OnEnterScene()
        {
            // 增益显示
            var leaderTroopId = GetComponent<BuildingBattleTroopComp>().DefendLeaderTroopID;
            // The leader ID here comes from BuildingBattleTroopComp, not from LeaderTroopID in the
            // tile info used for the obstacle radius.
            if(leaderTroopId > 0) { 
                var leaderTroop = GetSystem<UnitSystem>().GetUnit(leaderTroopId);
                var troopComp = leaderTroop?.GetComponent<TroopComp>();
                troopComp?.UpdateDisplayVisible();
            }
        }
        

        public override void Destroy()
        {
            base.Destroy();
        }
    }
}

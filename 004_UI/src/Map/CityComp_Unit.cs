/*
 * Holds the city component's fields and its scene lifecycle, and takes in the server notices that
 * change its identity data. InitFromData stores the city record that every partial of this class
 * reads and writes, and GetUnitInfo writes it back into a unit info. EnterScene and ExitScene show
 * and hide the HUD and fire effect, add and remove the city in UnionSystem, and, for the player's
 * own city only, subscribe to unit arrival events for the go-to flow. Name, level, skin, sea area,
 * defence attributes and union data come either from single notices or from one full sync.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameEvent;
using UI;
using UnityEngine;
using GARBEZO;

namespace Map
{
    public sealed partial class CityComp
    {
        /// <summary>
        /// Default means no fire effect is shown.
        /// </summary>
        private Services.Effect.EffectIdentifier mFireEffectIdentifier;
        /// <summary>
        /// 0 means no go-to request is waiting for the server or for the unit to load.
        /// </summary>
        private long mGoToUnitID = 0;
        private bool mSmooth = false;
        /// <summary>
        /// Callback run once the camera reaches a go-to target, then cleared.
        /// </summary>
        private System.Action mGoToWorldPosAction;
        /// <summary>
        /// The server's city record. Every property and handler in the partials reads and writes
        /// this object.
        /// </summary>
        private alteria.CityUnitInfo mCityUnitInfo;
        private bool mNeedPlayEffect = false;
        
        #region 初始化
        
        /// <summary> 每个组件可以选择实现的方法. </summary>
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            this.mCityUnitInfo = unitInfo.cityInfo;
        }

        /// <summary> 每个组件可以选择实现的方法. </summary>
        public override void GetUnitInfo(alteria.UnitInfo unitInfo, bool isPersistent = false)
        {
            unitInfo.cityInfo = this.mCityUnitInfo;
        }

        private void OnEnterScene()
        {
            // Only the local player's own city listens for waiting units, so just that city's
            // OnWaitingUnitEnterScene runs when one arrives.
            if (Logic.G.CityID == Master.ID)
            {
                // 注册.
                EventMgr.I.RegisterEvent<long>(TEventType.OnWaitingUnitEnterScene, OnWaitingUnitEnterScene, this);
            }
            
            this.GetComponent<DisplayComp>().ShowHUD(HudTypes.MyCity);
            ShowEffectInfo(false);
        }

        public override void EnterScene()
        {
            base.EnterScene();
            OnEnterScene();
            
            // Registration uses the union id at entry time. ExitScene removes it using the union
            // id at exit time.
            if (UnionID > 0)
            {
                this.GetSystem<UnionSystem>().AddUnionCity(UnionID, Master.ID);
            }
        }

        private void OnExitScene()
        {
            // 注销
            if (Logic.G.CityID == Master.ID)
            {
                // Mirrors the subscription in OnEnterScene under the same own-city condition.
                EventMgr.I.UnregisterEvent(TEventType.OnWaitingUnitEnterScene, this);
            }

            this.GetComponent<DisplayComp>().HideHUD();
            CancelFireEffect();
        }
        
        public override void ExitScene()
        {
            base.ExitScene();
            OnExitScene();
            if (UnionID > 0)
            {
                this.GetSystem<UnionSystem>().RemoveUnionCity(UnionID, Master.ID);
            }
        }

        /// <summary> 检查目标是否可以被此玩家编队，玩家自己则不行 </summary>
        public ErrorCode CheckCanCreateRallyAssistanceTroop(long playerID, long unionID)
        {
            // Checks run in order: self, then our own union, then friendliness. At the last step
            // our union is non-zero and the player is someone else, so IsFriendly passes only when
            // the union ids match.
            if (playerID == PlayerID)
            {
                return ErrCode.ErrCodeCityCreateRallyAssistanceTroopSelf;
            }

            if (UnionID == 0)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (!IsFriendly(playerID, unionID))
            {
                return ErrCode.ErrCodeUnitNotFriendly;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary> 检查是否可以使用增加大世界盾道具 </summary>
        public ErrorCode CheckCanAddShield()
        {
            // A new-player protection shield blocks the item. On a KvK server the city circle,
            // using OccupyRadius, must also lie inside a born area.
            if (InProtectStage && IsNewPlayerShieldActive)
            {
                return ErrCode.ErrCodeCannotUseAddCityShieldItem;
            }

            var locationSystem = this.GetSystem<LocationSystem>();
            if (Master.BelongScene.IsKvkServer && !locationSystem.IsCircleInAnyBornArea(Master.Position, Master.UnitConfig.OccupyRadius))
            {
                return ErrCode.ErrCodeCannotAddCityShieldItemOutKvkSafeArea;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region MsgHandler

        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdatePlayerSummaryUnionInfoNtf(UpdatePlayerSummaryUnionInfoNtf ntf)
        {
            this.UpdateUnionInfo(ntf.unionInfo);
        }
        
        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateNameToCityNtf(UpdateNameToCityNtf ntf)
        {
            this.UpdateName(ntf.name);
        }

        private void UpdateName(string name)
        {
            // An unchanged name raises no event.
            if (Master.Name == name)
                return;
            
            Master.Name = name;
            EventMgr.I.FireEvent(TEventType.OnUnitNameChanged, Master.ID, name);
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateLevelToCityNtf(UpdateLevelToCityNtf ntf)
        {
            this.PlayerLevel = ntf.level;
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdatePowerToCityNtf(UpdatePowerToCityNtf ntf)
        {
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnSyncCitySkinInfoNtf(SyncCitySkinInfoNtf ntf)
        {
            UpdateCitySkinInfo(ntf.citySkinId, ntf.citySkinExpireTime);
        }
        
        /// <summary> 主城皮肤,根据数据库排序与服务器下发顺序，优先超时，其次参数小.</summary> 
        private void UpdateCitySkinInfo(int citySkinId, long citySkinExpireTime)
        {
            var curSkinId = mCityUnitInfo.citySkinId;
            var curSkinExpireTime = mCityUnitInfo.citySkinExpireTime;
            // 皮肤ID一样。不需要更新
            if (curSkinId == citySkinId && curSkinExpireTime == citySkinExpireTime)
                return;

            if (citySkinId != curSkinId)
            {
                mCityUnitInfo.citySkinId = citySkinId;
            }

            mCityUnitInfo.citySkinExpireTime = citySkinExpireTime;
        }
        
        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateSeaAreaNtf(UpdateSeaAreaNtf ntf)
        {
            // Redraws through DisplayComp, which UpdateSyncPlayerCityInfo does not do when it sets
            // the same field.
            Master.OriginSeaArea = ntf.originSeaArea;
            this.GetComponent<DisplayComp>()?.OnSeaAreaChanged();
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateDefendCityNumericNtf(alteria.UpdateDefendCityNumericNtf ntf)
        {
            UpdateDefendCityExtraAttrs(ntf.extraAttrs);
        }

        /// <summary> 同步玩家城市信息 </summary>
        public void UpdateSyncPlayerCityInfo(PlayerSyncCityUnitInfo info)
        {
            UpdateUnionInfo(info.unionInfo);
            UpdateName(info.playerName);
            PlayerLevel = info.playerLevel;
            Master.OriginSeaArea = info.playerOriginSeaArea;
            UpdateCitySkinInfo(info.citySkinId, info.citySkinExpireTime);
            UpdateDefendCityExtraAttrs(info.defendCityExtraAttrs);
        }

        private void UpdateDefendCityExtraAttrs(IReadOnlyDictionary<long, long> extraAttrs)
        {
            // Clears the stored attributes and rebuilds them, so keys missing from the new set are
            // removed.
            mCityUnitInfo.defendCityExtraAttrs.Clear();

            foreach (KeyValuePair<long, long> extraAttrPair in extraAttrs)
            {
                mCityUnitInfo.defendCityExtraAttrs[extraAttrPair.Key] = extraAttrPair.Value;
            }
        }
        /// <summary> 更新联盟数据 </summary>
        public void UpdateUnionSummaryInfo(alteria.UnionSummaryUnionInfo unionSummaryInfo)
        {
            // Ignored when the city has no union record to merge into.
            if (mCityUnitInfo.unionInfo == null)
                return;

            mCityUnitInfo.unionInfo.CopyByUnionSummaryUnionInfo(unionSummaryInfo);
            UpdateUnionInfo(mCityUnitInfo.unionInfo);
        }

        /// <summary>
        /// Replaces the union record, which may be null, and updates member capacity from it (0
        /// without a union). An event is raised only when the union id changes. Example: leaving
        /// union 12 sets the record to null, UnionID becomes 0, and OnUnitUnionChanged fires with
        /// 0.
        /// </summary>
        private void UpdateUnionInfo(PlayerSummaryUnionInfo summaryUnionInfo)
        {
            var preUnionID = UnionID;

            this.mCityUnitInfo.unionInfo = summaryUnionInfo;
            var rallyMemberCapacity = this.mCityUnitInfo.unionInfo?.rallyMemberCapacity ?? 0;
            this.UpdateRallyMemberCapacity(rallyMemberCapacity);

            if (preUnionID != UnionID)
            {
                EventMgr.I.FireEvent(TEventType.OnUnitUnionChanged, Master.ID, UnionID);
            }
        }

        #endregion
    }
}

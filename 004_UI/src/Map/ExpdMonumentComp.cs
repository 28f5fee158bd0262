/*
 * Holds the client copy of a monument's expedition state and keeps it current from scene messages.
 * InitFromData stores the info, creating a minimal one in Expd scenes when none was sent, and
 * names the unit from wonder config. A full-info notify replaces the info, while the occupy notify
 * and OnDefendUnionChanged patch only the defending union and its start time, each firing the
 * defend-union event. Which of these two paths applies depends on InKvkWonderScene. Entering the
 * scene shows the monument HUD and, in a wonder scene, a storm effect; exiting hides the HUD.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using UI;
namespace Map
{
    /// <summary>
    /// 纪念碑
    /// </summary>
    public sealed class ExpdMonumentComp : UnitComp
    {
        private alteria.ExpdMonumentUnitInfo mExpdMonumentUnitInfo;

        
        public void PlayAttackEffect()
        {
            
            // Only city-type unit configs carry the attack effect; other configs play nothing.
            if (Master.UnitConfig is CUnitConfigCityCfg unitConfig)
            {
                GetComponent<DisplayComp>().CreateMountPointEffect(unitConfig.AttackEffect, "FirePoint", true);
            }
        }
        
        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateMonumentOccupyInfoNtf(alteria.UpdateMonumentOccupyInfoNtf ntf)
        {
            // In a KVK wonder scene the defend union is set through OnDefendUnionChanged instead,
            // so server occupy notifies are ignored there.
            if (InKvkWonderScene)
            {
                return;
            }
            
            mExpdMonumentUnitInfo.defendStarTime = ntf.defendStarTime;
            mExpdMonumentUnitInfo.defendUnionID = ntf.defendUnionID;
                
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdMonumentDefendUnionChanged, Master.ID, ntf.defendUnionID);
        }
        
        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateExpdMonumentUnitInfoNtf(alteria.UpdateExpdMonumentUnitInfoNtf ntf)
        {
            // Replaces the whole info, so every public property, including InKvkWonderScene,
            // follows the new data.
            this.mExpdMonumentUnitInfo = ntf.info;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdMonumentInfoChanged, Master.ID);
        }

        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);

            // Outside Expd scene mode a missing info stays null. In Expd mode the placeholder only
            // carries the wonder ID of the tile at Pos3, or 0 when no tile is found, and is also
            // written back into unitInfo.
            if (unitInfo.expdMonumentInfo == null && Master.BelongScene.SceneMode == alteria.SceneMode.Expd)
            {
                Extend.StaticExpdTile tile = GetSystem<ExpdSystem>().ExpdTileConfig.GetTile(unitInfo.Pos3);
                unitInfo.expdMonumentInfo = new alteria.ExpdMonumentUnitInfo
                {
                    wonderCfgID = tile?.WonderID ?? 0,
                };
            }
            mExpdMonumentUnitInfo = unitInfo.expdMonumentInfo;
            
            //这里拷贝的还是老数据，所以实际display组件会被某个create info组件把名字设置成UnitInfo中的老的
            Master.Name = CKVKWonder.I(WonderCfgID)?.Name ?? unitInfo.name;
        }

        public override void EnterScene()
        {
            base.EnterScene();
            OnEnterScene();
        }
        
        public override void ExitScene()
        {
            OnExitScene();
            base.ExitScene();
        }

        private void OnEnterScene()
        {
            GetComponent<DisplayComp>().ShowHUD(HudTypes.Monument);
            if (CUnitType.sNeedShowStormType.Contains(Master.UnitType))
            {
                 // 开启进入风暴城的特效
                if(Master.UnitConfig is CUnitConfigCityCfg unitConfig && InKvkWonderScene)
                {
                    GetComponent<DisplayComp>().CreateMountPointEffect(unitConfig.Effect,"FirePoint", true);
                }
            }
        }

        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
        }

        public void OnDefendUnionChanged(long defendUnionId)
        {
            Logger.InfoFormat("OnDefendUnionChanged: unionID={0}", defendUnionId);
            
            // Ignored outside a wonder scene and after the battle is finished; the start time is
            // stamped with the local game time rather than a server value.
            if (!InKvkWonderScene || mExpdMonumentUnitInfo.battleFinished)
            {
                return;
            }
            
            mExpdMonumentUnitInfo.defendStarTime = GameCommon.GameTime.Time;
            mExpdMonumentUnitInfo.defendUnionID = defendUnionId;
            
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdMonumentDefendUnionChanged, Master.ID, defendUnionId);
            
        }

        #region Public API
        
        public bool InKvkWonderScene => mExpdMonumentUnitInfo.inKvkWonderScene;
        public long UnionID => mExpdMonumentUnitInfo.unionID;
        public long DefendUnionID => mExpdMonumentUnitInfo.defendUnionID;
        public long DefendStarTime => mExpdMonumentUnitInfo.defendStarTime;
        public long BattleEndTime => mExpdMonumentUnitInfo.battleEndTime;
        public long BattleStartTime => mExpdMonumentUnitInfo.battleStartTime;
        public int WonderCfgID => mExpdMonumentUnitInfo.wonderCfgID;
        public alteria.EntityMailBox SceneMailBox => mExpdMonumentUnitInfo.battleFieldInfo?.mailBox;
        public alteria.MonumentVoteState MonumentState => mExpdMonumentUnitInfo.monumentState;
        public int OpenDay => mExpdMonumentUnitInfo.openDay;
        
        /// <summary>
        /// Looked up from the unit's current position on each read.
        /// </summary>
        public int TileID => GetSystem<ExpdTileSystem>().GetStaticExpdTile(Master.Position).ID;

        public alteria.IMonumentInfo MonumentInfo => this.mExpdMonumentUnitInfo;

        public long UnionRemainderDefendTime
        {
            get
            {
                 // 无人抢占时代表玩家全送走了，剩余时间应该为上限
                if (DefendUnionID == 0)
                {
                    return GameCommon.Cfg.CConstCfg.Instance.ActvExpdWonderOccupiedTime;
                }
                // Example: with an occupied time of 500, DefendStarTime 1000 and current time 1200
                // this returns 300; at 1600 the result would be -100 and is clamped to 0.
                return System.Math.Max(DefendStarTime + GameCommon.Cfg.CConstCfg.Instance.ActvExpdWonderOccupiedTime - GameCommon.GameTime.Time, 0);   
            }
        }

        #endregion

        
        
    }
}

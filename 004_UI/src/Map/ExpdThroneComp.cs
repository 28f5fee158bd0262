/*
 * Holds the client copy of a throne's expedition state, shaped like the monument component but
 * with a vote open hour and a battle window. InitFromData stores or creates the info, then either
 * hands the season config ID to UnionSystem in a KVK wonder scene or derives ThroneOpenDay from
 * wonder config. Scene notifies shift the battle window when the open hour moves and patch the
 * defending union, while OnDefendUnionChanged routes a change to KvkActivityComp in a wonder scene
 * or to a global event otherwise. The HUD type shown on entering depends on the same wonder-scene
 * flag.
 */
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using UI;

namespace Map
{
    /// <summary>
    /// 御座
    /// </summary>
    public sealed class ExpdThroneComp : UnitComp
    {
        private alteria.ExpdThroneUnitInfo mExpdThroneInfo;
        
        public void PlayAttackEffect()
        {
            
            if (Master.UnitConfig is CUnitConfigCityCfg unitConfig)
            {
                GetComponent<DisplayComp>().CreateMountPointEffect(unitConfig.AttackEffect, "FirePoint", true);
            }
        }
        
        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateKvkVoteOpenHourNtf(alteria.UpdateKvkVoteOpenHourNtf ntf)
        {
            //同时偏移战斗时间
            var offset = (ntf.voteOpenHour - mExpdThroneInfo.openHour) * 3600000L;
            // The offset has to be computed before openHour is overwritten; e.g. moving from 20 to
            // 22 gives 2 × 3600000 = 7200000 added to both battle times, and moving to 19 gives
            // -3600000.
            mExpdThroneInfo.openHour = ntf.voteOpenHour;
            // The offset is the change in open hour, so a repeated notify with the same hour
            // leaves the battle window where it is.
            mExpdThroneInfo.battleStartTime += offset;
            mExpdThroneInfo.battleEndTime += offset;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdThroneInfoChanged, Master.ID);
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateThroneOccupyInfoNtf(alteria.UpdateThroneOccupyInfoNtf ntf)
        {
            // Ignored in a KVK wonder scene, where OnDefendUnionChanged sets these fields.
            if (InKvkWonderScene) return;
            mExpdThroneInfo.defendStarTime = ntf.defendStarTime;
            mExpdThroneInfo.defendUnionID = ntf.defendUnionID;
            
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdThroneDefendUnionChanged, Master.ID,
                ntf.defendUnionID);
        }
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);

            // Only Expd scene mode gets a placeholder holding the wonder ID of the tile at Pos3,
            // or 0 with no tile; otherwise a missing info stays null.
            if (unitInfo.expdThroneInfo == null && Master.BelongScene.SceneMode == alteria.SceneMode.Expd)
            {
                Extend.StaticExpdTile tile = GetSystem<ExpdTileSystem>().ExpdTileConfig.GetTile(unitInfo.Pos3);
                unitInfo.expdThroneInfo = new alteria.ExpdThroneUnitInfo
                {
                    wonderCfgID = tile?.WonderID ?? 0,
                };
            }
            mExpdThroneInfo = unitInfo.expdThroneInfo;
            
            if (mExpdThroneInfo.inKvkWonderScene)
            {
                GetSystem<UnionSystem>().ExpdSeasonCfgID = mExpdThroneInfo.expdSeasonCfgID;
            }
            else
            {
                var cfg = CKVKWonder.I(WonderCfgID);
                // 0 when the wonder config is missing or its open-day list is empty; ThroneOpenDay
                // is not set at all in a wonder scene.
                ThroneOpenDay = cfg?.OpenDayList.FirstOrDefault() ?? 0;
            }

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
            if (InKvkWonderScene)
            {
                GetComponent<DisplayComp>().ShowHUD(HudTypes.KvkTemplate);
                if (CUnitType.sNeedShowStormType.Contains(Master.UnitType))
                {
                    // 开启进入风暴城的特效
                    if(Master.UnitConfig is CUnitConfigCityCfg unitConfig)
                    {
                        GetComponent<DisplayComp>().CreateMountPointEffect(unitConfig.Effect,"FirePoint", true);
                    }
                }
            }
            else
            {
                GetComponent<DisplayComp>().ShowHUD(HudTypes.Throne);
            }
        }

        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
        }

        public void OnDefendUnionChanged(long defendUnionId)
        {
            // Unlike the monument version there is no guard, so the union and a local-time start
            // stamp are always written.
            mExpdThroneInfo.defendStarTime = GameCommon.GameTime.Time;
            mExpdThroneInfo.defendUnionID = defendUnionId;
            
            if (InKvkWonderScene)
            {
                GetComponent<KvkActivityComp>()?.OnDefendUnionChanged(mExpdThroneInfo.defendUnionID, mExpdThroneInfo.defendStarTime);
            }
            else
            {
                // Outside a wonder scene this fires the monument defend-union event type, not the
                // throne one used by the occupy notify.
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdMonumentDefendUnionChanged, Master.ID,
                    defendUnionId);
            }
        }

        public bool IsInThroneBattle()
        {
            long time = GameCommon.GameTime.Time;
            // Half-open window: true at BattleStartTime, false at BattleEndTime; e.g. start 100
            // and end 200 give true for 100 to 199.
            return time >= BattleStartTime && time < BattleEndTime;
        }

        #region 公开API

        public bool InKvkWonderScene => mExpdThroneInfo.inKvkWonderScene;
        public long UnionID => mExpdThroneInfo.unionID;
        public long DefendUnionID => mExpdThroneInfo.defendUnionID;
        public long DefendStarTime => mExpdThroneInfo.defendStarTime;
        public long BattleEndTime => mExpdThroneInfo.battleEndTime;
        public long BattleStartTime => mExpdThroneInfo.battleStartTime;
        public int WonderCfgID => mExpdThroneInfo.wonderCfgID;
        public alteria.EntityMailBox SceneMailBox => mExpdThroneInfo.battleFieldInfo?.mailBox;
        public long KvkActivityID => mExpdThroneInfo.kvkActivityID;

        public alteria.MonumentVoteState MonumentState => mExpdThroneInfo.monumentState;
        
        public int TileID => GetSystem<ExpdTileSystem>().GetStaticExpdTile(Master.Position).ID;

        public int ThroneOpenDay { get; private set; }
        #endregion
    }
}

/*
 * Keeps the client copy of a union base's expedition data: scores, territory and occupy cost,
 * daily counters, recommended tiles, mist bits and daily rewards. Scene message handlers patch
 * parts of that info and fire events for the UI, and the territory and occupy cost setters fire
 * their own events only on a real change. Entering the scene shows the HUD and registers the daily
 * reset; exiting hides the HUD and drops every event this object registered, so the reset only
 * runs while the base is in the scene. The base's unit ID serves as its union ID.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameEvent;
using Logic;
using UI;
namespace Map
{
    /// <summary>
    /// 据点（联盟主城）Component
    /// </summary>
    [Name("ExpdUnionBaseComp")]
    public sealed class ExpdUnionBaseComp : UnitComp, IExpdUnionBaseComp
    {
        private alteria.ExpdUnionBaseInfo mExpdUnionBaseInfo;

        private const int MAX_EXPD_UNION_LOG_COUNT = 200; 
        #region Event Function

        void OnDayUpdate()
        {
            // 每日重置
            mExpdUnionBaseInfo.abandonTileCount = 0;
            // After this clear every player reads as having killed none, so
            // GetPlayerKillMonsterRewardLeftCount returns the full daily number; the reset writes
            // the fields directly and fires no event.
            mExpdUnionBaseInfo.playerDailyKillMonsterRewards.Clear();
        }
        #endregion
        #region Message Handle

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdatePlayerDailyKillMonsterRewardNtf(alteria.UpdatePlayerDailyKillMonsterRewardNtf ntf)
        {
            foreach (var killMonsterCount in ntf.killMonsterCounts)
            {
                // Merges rather than replaces: players absent from the notify keep their previous
                // counts.
                mExpdUnionBaseInfo.playerDailyKillMonsterRewards[killMonsterCount.Key] = killMonsterCount.Value;
            }
        }
        
        
        [MsgHandler(MsgScopeType.Scene)]
        private void OnExpdUnionBasePartInfoChangedNtf(alteria.ExpdUnionBasePartInfoChangedNtf ntf)
        {
            Logger.Debug("ExpdUnionBasePartInfoChangedNtf");
            // Assigning through the setters means TerritoryValue and OccupiedCost fire their
            // change events only when the value differs; the other two setters fire nothing.
            AbandonTileCount = ntf.abandonTileCount;
            LastTeleportTime = ntf.lastTeleportTime;
            OccupiedCost = ntf.occupyCost;
            TerritoryValue = ntf.territoryValue;
        }

        
        [MsgHandler(MsgScopeType.Scene)]
        private void OnExpdTileRecommendStateChangedNtf(alteria.ExpdTileRecommendStateChangedNtf ntf)
        {
            Logger.Debug("OnExpdTileRecommendStateChangedNtf");
            if (ntf.recommend)
            {
                // The dictionary serves as a set; only key presence is read by IsTileRecommended
                // and GetRecommendedTiles.
                mExpdUnionBaseInfo.recommendedTiles[ntf.tileID] = true;
            }
            else
            {
                mExpdUnionBaseInfo.recommendedTiles.Remove(ntf.tileID);
            }
            // Fired on every notify, even when removing a tile that was not recommended, and
            // carries the notify's union ID rather than this base's.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdRecommendTileChanged, ntf.unionID, ntf.tileID, ntf.recommend);
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnExpdPlayerDailyRewardChangedNtf(alteria.ExpdPlayerDailyRewardChangedNtf ntf)
        {
            Logger.Debug("OnExpdPlayerDailyRewardChangedNtf");
            // Clear then AddRange replaces the contents in place, so the list handed out by
            // GetDailyRewards sees the new rewards.
            mExpdUnionBaseInfo.playerDailyRewards.Clear();
            mExpdUnionBaseInfo.playerDailyRewards.AddRange(ntf.playerDailyRewards);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdDailyRewardChanged, ntf.unionID);
        }
        [MsgHandler(MsgScopeType.Scene)]
        private void OnUnlockExpdTileMistNtf(alteria.UnlockExpdTileMistNtf ntf)
        {
            if (mExpdUnionBaseInfo.mistData == null)
            {
                return;
            }
            
            Logger.Debug("UnlockExpdTileMistNtf");
            // Unlike UnlockTileMist, this fires the event even if the bit was already set and
            // regardless of the local player's union.
            mExpdUnionBaseInfo.mistData.SetBit(ntf.tileID);
            GameEvent.EventMgr.I.FireEvent(TEventType.ExpdUnionMistUnlocked, Master, ntf.tileID);
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateExpdCrowdMonsterInfoNtf(alteria.UpdateExpdCrowdMonsterInfoNtf ntf)
        {
            Logger.Debug("OnUpdateExpdCrowdMonsterInfoNtf");
            mExpdUnionBaseInfo.crowdPlunderTime = ntf.crowdPlunderTime;
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateMapSceneExpdLogInfoNtf(alteria.UpdateMapSceneExpdLogInfoNtf ntf)
        {
            // The log is only forwarded to listeners, not kept on this component.
            GameEvent.EventMgr.I.FireEvent(TEventType.OnNewExpdLogArrived, UnionID, ntf.logInfo);
        }
        #endregion
        
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mExpdUnionBaseInfo = unitInfo.expdUnionInfo;
        }

        public override void Destroy()
        {
            base.Destroy();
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
            // Registered with this as owner so UnregisterEvent(this) on exit removes it.
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.DayUpdate,OnDayUpdate, this);
            GetComponent<DisplayComp>().ShowHUD(HudTypes.ExpdUnionBase);
            // OnMyUnionBaseEntered fires only when a local player exists and belongs to this
            // base's union.
            if (Logic.G.Player != null)
            {
                var unionId = Logic.G.Player.GetMeta<UnionMeta>().UnionID;
                if (UnionID == unionId)
                {
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnMyUnionBaseEntered);
                }
            }            
        }
        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #region 地块迷雾帮助方法

        /// <summary>
        /// 迭代当前解锁的地块迷雾
        /// </summary>
        public IEnumerable<int> IterMistUnlockedTiles()
        {
            // Without mist data there is nothing to iterate and no tile reads as unlocked.
            return mExpdUnionBaseInfo.mistData == null ? Enumerable.Empty<int>() : mExpdUnionBaseInfo.mistData.IterSetBits();
        }

        public bool IsTileMistUnlocked(int tileID)
        {
            return mExpdUnionBaseInfo.mistData is not null && mExpdUnionBaseInfo.mistData.GetBit(tileID);
        }

        public void UnlockTileMist(int tileID, bool notifyClient = false)
        {
            if (mExpdUnionBaseInfo.mistData == null)
            {
                return;
            }
            
            // Already-unlocked tiles return here, so the event fires at most once per tile.
            if (mExpdUnionBaseInfo.mistData.GetBit(tileID))
            {
                return;
            }
            
            mExpdUnionBaseInfo.mistData.SetBit(tileID);
            // The event fires only when the local player's union is this one; with no player the
            // nullable comparison is false.
            if (UnionID == Logic.G.Player?.GetMeta<UnionMeta>().UnionID)
            {
                GameEvent.EventMgr.I.FireEvent(TEventType.ExpdUnionMistUnlocked, Master, tileID);
            }
        }
        #endregion

        #region Recommend Tile接口
        public bool IsTileRecommended(int tileID)
        {
            return mExpdUnionBaseInfo.recommendedTiles.ContainsKey(tileID);
        }

        public IEnumerable<int> GetRecommendedTiles()
        {
            return this.mExpdUnionBaseInfo.recommendedTiles.Keys;
        }

        public IReadOnlyList<alteria.EndowItemData> GetDailyRewards()
        {
            return mExpdUnionBaseInfo.playerDailyRewards;
        }
        #endregion

        #region PublicAPI

        /// <summary>
        /// 归属联盟ID 
        /// </summary>
        public long UnionID => Master.ID;
        
        
        /// <summary>
        /// （只读）联盟当期据点争夺积分
        /// </summary>
        public long CaptureScore => mExpdUnionBaseInfo.captureScore;
        
        /// <summary>
        /// （读写）联盟每日争夺战中放弃的据点数
        /// </summary>
        public int AbandonTileCount
        {
            get => mExpdUnionBaseInfo.abandonTileCount;
            set
            {
                // Equal values return early; unlike TerritoryValue and OccupiedCost this setter
                // fires no event.
                if (mExpdUnionBaseInfo.abandonTileCount == value)
                {
                    return;
                }
                mExpdUnionBaseInfo.abandonTileCount = value;
            }
        }

        /// <summary>
        /// （读写）上一次使用联盟传送的时间
        /// </summary>
        public long LastTeleportTime
        {
            get => mExpdUnionBaseInfo.lastTeleportTime;
            set
            {
                if (mExpdUnionBaseInfo.lastTeleportTime == value)
                {
                    return;
                }
                mExpdUnionBaseInfo.lastTeleportTime = value;
            }
        }

        /// <summary>
        /// （只读）跨服赛主城争霸邀请进入剩余时间 
        /// </summary>
        public long CrowdPlunderTime => mExpdUnionBaseInfo.crowdPlunderTime;
        
        /// <summary>
        /// （读写）联盟领地值 0~1x，客户端统一除以一千显示吧
        /// </summary>
        public long TerritoryValue
        {
            get => mExpdUnionBaseInfo.territoryValue; 
            set 
            {
                if (mExpdUnionBaseInfo.territoryValue == value) { 
                    return;
                }
                mExpdUnionBaseInfo.territoryValue = value;
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnUnionExpdTerritoryValueChanged, UnionID, value);
            }
        }

        /// <summary>
        /// （读写）联盟主城驻守目标据点，计算出的占点消耗(之前在累加值中计算是否需要客户端推送，现在改为玩家在使用时自行计算）
        /// </summary>
        public long OccupiedCost {
            get => mExpdUnionBaseInfo.occupyCost; 
            set {
                if (mExpdUnionBaseInfo.occupyCost == value) { 
                    return;
                }
                mExpdUnionBaseInfo.occupyCost = value;
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnUnionExpdOccupyCostChanged, UnionID, value);
            }
        }

        public int GetPlayerKillMonsterRewardLeftCount(long playerID)
        {
            int killCount = mExpdUnionBaseInfo.playerDailyKillMonsterRewards.GetValueOrDefault(playerID);
            // Example: with a daily reward number of 5, a player with 2 recorded kills gets 3, one
            // with 7 gets 0, and an unrecorded player gets 5.
            return System.Math.Max(GameCommon.Cfg.CConstCfg.Instance.KVKEchoMasterDailyRewardNum - killCount, 0);
        }

        #endregion
    }
}

/*
 * Exercise-activity helpers for ActivityMeta. Red-point checks decide whether exchange items or
 * free hero-piece packs are available. Troop requests are routed by the activity's configured
 * type, and the damage-calculation ack opens the battle replay. Extra kill rewards for monsters
 * are looked up, and the notification handler keeps the per-type extra-reward counts in Data.
 */
using GameCommon;
using DataModel;
using UnityEngine;
using UI;
using GameEvent;
using GameCommon.Cfg;
using GameCommon.Hero;
using Red;
using alteria;
/*
 * 训练活动
 * Assets/Scripts/Entity/Player/Activity/ActivityMeta.Exercise.cs
*/

namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        //兑换红点需求
        bool CheckCanShowExchangeRedPoint( long activityId )
        {
            CActvOnlineCfg VarCfg = CActvOnline.I ( GetActivityCfgID ( activityId ) );
            if ( VarCfg != null )
            {
                if ( CActvExchange.Instance.ContentIndexIds.TryGetValue(VarCfg.ContentID, out CListInt32InnerMessage VarIds))
                {
                    foreach ( var VarId in VarIds.Vals )
                    {
                        if ( CheckCanShowExchangeRedPoint( activityId, VarId ) )
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        //兑换红点需求
        bool CheckCanShowExchangeRedPoint( long activityId, int subItemId  )
        {
            // The reminder flag is stored per role under a key built from the activity and
            // sub-item ids, and defaults to true when never set.
            if ( !GamePlayerPrefs.GetBoolByRole($"Text_Actv_Exchange_Reminder_{activityId}_{subItemId}", true) )
            {
                return false;
            }

            CActvExchangeCfg VarCfg = CActvExchange.I ( subItemId );

            if ( VarCfg == null )
            {
                return false;
            }

            int VarExchangedNum = GetActivityExchangeNum ( activityId, subItemId ) ;

            // Limit 0 means no cap, so 999 stands in for the remaining count. Otherwise the
            // remainder is Limit minus exchanges already made: Limit 5 with 5 exchanged gives 0,
            // and the method returns false.
            int VarMaxNum = VarCfg.Limit == 0 ? 999 : VarCfg.Limit - VarExchangedNum;

            if (VarMaxNum <= 0)
            {
                return false;
            }

            return (bool)this.GetMeta<StorageMeta>().CheckItemEnough(VarCfg.NeedItem ,VarCfg.NeedItemNum ,null ,false);
        }

        //兑换红点需求
        bool CheckCanShowExchangeHeroPieceRedPoint( long activityId )
        {
            GiftMeta VarGiftMeta = this.GetMeta<GiftMeta>( );
            foreach ( var VarID in CConstCfg.Instance.ActvHeroExchangePack )
            {
                CPackCfg VarCfg = CPack.I ( VarID );
                if ( VarCfg != null && VarCfg.UseGem && VarCfg.GemPrice <= 0 && VarCfg.BuyCount - G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(VarID) > 0  )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 请求设置训练营活动部队
        /// </summary>
        public ErrorCode ReqSetActivityTroopInfo( long activityId ,int shipId, System.Collections.Generic.IReadOnlyList<long> heroIDs, System.Collections.Generic.IDictionary<int,int> soldiers )
        {
            ErrorCode VarCheckRet  = CheckIsActivityOpen( activityId );
            if ( VarCheckRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return VarCheckRet;
            }
            CActvOnlineCfg VarCfg = GetActivityCfg( activityId );
            if ( VarCfg == null )
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            switch (VarCfg.ActvType)
            {
                case (int)ActivityType.Exercise:
                    return ReqCalcActivityExerciseDamageReq( activityId, shipId, heroIDs, soldiers );
                case (int)ActivityType.BossBattle:
                    return ReqSetActivityShipEquipExerciseTroop( activityId, shipId, heroIDs, soldiers );
            }
            return ErrCode.ErrCodeActivityCreateFailedServerNotSupported;
        }

        /// <summary>
        /// 请求计算训练营活动伤害
        /// </summary>
        public ErrorCode ReqCalcActivityExerciseDamageReq( long activityId ,int shipId, System.Collections.Generic.IReadOnlyList<long> heroIDs, System.Collections.Generic.IDictionary<int,int> soldiers )
        {
            // The activity must be valid and of type Exercise before anything is sent.
            ErrorCode VarCheckRet  = CheckActivityIsValid( activityId, (int)ActivityType.Exercise, false );
            if ( VarCheckRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return VarCheckRet;
            }
            var VarMsg = new alteria.CalcActivityExerciseDamageReq{ activityId = activityId ,shipID = shipId};
            VarMsg.heroIDs.AddRange(heroIDs);
            // Soldier entries whose count is zero or negative are left out of the request.
            foreach (var pair in soldiers)
            {
                if (pair.Value > 0)
                {
                    VarMsg.soldiers.Add( pair.Key, pair.Value);
                }
            }
            SendGameMsg( VarMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }
        [MsgHandler()]
        void OnCalcActivityExerciseDamageAck( alteria.CalcActivityExerciseDamageAck ack )
        {
            // Failed acks return silently, so no window changes and no event fires.
            if ( (ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess )
            {
                return;
            }

            WndMgr.Show<UIExerciseBattleReplay>( new UIExerciseBattleReplayData { replayInfos = ack.replayInfos} );
            WndMgr.Hide<UIMapCreateTroop>();

            // After the replay window opens and the troop window closes, the snapshot stored under
            // -1 is dropped before listeners are told the damage was calculated.
            this.GetMeta<TroopMeta>( ).RemoveTroopSnapshotData(-1);

            EventMgr.I.FireEvent( TEventType.OnActivityExerciseDamageCalculate );
        }

        /// <summary>
        /// 获取模式下的击杀奖励额外物品
        /// </summary>
        public int GetActivityExtraMonsterRewardId( int monsterType)
        {
            // A config id of 0 means the monster type has no extra reward.
            var extraRewardCfgId = GameCommon.Activity.ActivityUtils.GetActivityMonsterExtraRewardCfg(monsterType);
            if (extraRewardCfgId == 0)
            {
                return 0;
            }

            var retHanderId = (int)ExtraRewardOpType.KillMonster;
            var extraRewardCfg = CExtraReward.I(extraRewardCfgId);
            var aleardyGetCount = Data.GetExtraRewardCount(extraRewardCfgId, retHanderId);
            // GainLimit 0 means no cap. With a limit of 3 and 3 already gained, this returns 0.
            if (extraRewardCfg.GainLimit > 0 && aleardyGetCount >= extraRewardCfg.GainLimit)
            {
                return 0;
            }

            return extraRewardCfg.MonsterTypeExtraRewards[monsterType];
        }

        /// <summary>
        /// 获取多倍奖励次数通知
        /// </summary>
        [MsgHandler()]
        void OnUpdateActivityExtraCountNtf( alteria.UpdateActivityExtraCountNtf ntf )
        {
            var extraRewardData = Data;
            // The extra-reward record is created on first use.
            if (extraRewardData.extraRewardData == null)
            {
                extraRewardData.extraRewardData = new ActivityExtraRewardData();
            }
            // A new cfgId resets every stored count, so counts from an earlier reward config are
            // not carried into the new one.
            if (Data.extraRewardData.rewardCfgId != ntf.cfgId)
                Data.extraRewardData.receivedCounts.Clear();
            Data.extraRewardData.rewardCfgId = ntf.cfgId;
            Data.extraRewardData.receivedCounts[ntf.type] = ntf.count;
        }
    }
}

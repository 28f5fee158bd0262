/*
 * Applies the server's fishing replies. Each ack whose error code is not success is ignored.
 * Otherwise it updates FishingData, then fires events so the UI and the matching red points
 * refresh. Level completion state arrives wholesale in CompleteLevelNtf, while CompleteLevelAck
 * only fires an event. Collecting the hangup rewards resets the periods, clears the pulled items,
 * shows what was granted and reschedules the notification.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Red;

namespace Entity.Player
{
    public partial class FishingMeta
    {
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetHeroRewardAck(GetHeroRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            UI.UIHelper.PopTips("Text_Idle_hero_Goal_Success");
            Data.GetHeroRewards();
            EventMgr.I.FireEvent(TEventType.GetFishingHeroReward);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingHeroReward);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnGetGoalRewardAck(GetGoalRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            Data.GetGoalRewards(ack.id, GameTime.Time);
            EventMgr.I.FireEvent(TEventType.GetFishingGoalReward, ack.id);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingGoalReward);
        }

        /// <summary>
        /// Marks locally the same goals ClaimedAllGoalReward found claimable, using the current
        /// FinishLevel and time. The event carries 0 instead of a single goal id.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetAllGoalRewardAck(GetAllGoalRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            foreach (var goal in CIdleLevel.Instance.GoalRewarddLevels)
            {
                if (FinishLevel >= goal.Value && !CheckGoalRewardClaimed(goal.Key))
                {
                    Data.GetGoalRewards(goal.Key, GameTime.Time);
                }
            }
            EventMgr.I.FireEvent(TEventType.GetFishingGoalReward, 0);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingGoalReward);
        }

        /// <summary>
        /// Replaces the finish level, weapon levels, hangup periods and pulled items all at once.
        /// The notification is rescheduled because HangupEndTime can change with the new periods.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnCompleteLevelNtf(CompleteLevelNtf ntf)
        {
            Data.finishLevel = ntf.level;
            Data.weaponLevels = ntf.weaponLevels;
            Data.ResetHangupInfo(ntf.hangupInfos);
            Data.hangupRewardInfos = ntf.hangupRewardInfos;
            Fishing_ScheduleNotification();
            EventMgr.I.FireEvent(TEventType.FishingLevelChanged);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingHeroReward);       
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingGoalReward);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnPullHangupRewardAck(PullHangupRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // The pulled item list replaces the local one, so CalcHangupReward now counts these
            // items and compares its expected draws against them.
            Data.hangupRewardInfos = ack.hangupRewardInfos;
            EventMgr.I.FireEvent(TEventType.PullHangupReward);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingReward);       
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnCompleteLevelAck(CompleteLevelAck ack)
        {
            EventMgr.I.FireEvent(TEventType.CompleteLevel);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnUpgradeWeaponAck(UpgradeWeaponAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The previous level is read before it is overwritten, so the event carries both the
            // new and the old level.
            int oldLevel = Data.weaponLevels[ack.weaponID];
            Data.weaponLevels[ack.weaponID] = ack.weaponLevel;
            EventMgr.I.FireEvent(TEventType.FishingWeaponLevelChanged, ack.weaponID, ack.weaponLevel, oldLevel);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnSetWeaponHeroAck(SetWeaponHeroAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // The whole weapon-to-hero map is replaced from the ack, not just the one slot.
            Data.weaponHeros = ack.weaponHeros;
            EventMgr.I.FireEvent(TEventType.FishingWeaponHeroChanged, ack.weaponID, ack.heroID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingWeapon);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnUnSetWeaponHeroAck(UnSetWeaponHeroAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            Data.weaponHeros = ack.weaponHeros;
            EventMgr.I.FireEvent(TEventType.FishingWeaponHeroUnSet, ack.weaponID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingWeapon);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnGetHangupRewardAck(GetHangupRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Collected items are cleared, since the ack's rewards already include them. The
            // receive window opens only when something was granted.
            Data.ResetHangupInfo(ack.hangupInfos);
            Data.hangupRewardInfos.Clear();
            List<EndowItemData> items = new List<EndowItemData>(ack.rewards.Select(kv =>
                new EndowItemData
                {
                    itemType = 1,
                    itemID = kv.Key,
                    num = kv.Value
                }));
            if (items.Count > 0)
            {
                UI.WndMgr.Push<UI.UIItemReceive>(new UI.UIItemReceiveData() { source = UI.UIItemReceiveData.Source.Endow, items = items});
            }

            Fishing_ScheduleNotification();
            EventMgr.I.FireEvent(TEventType.GetHangupReward);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FishingReward);
        }
    }
}

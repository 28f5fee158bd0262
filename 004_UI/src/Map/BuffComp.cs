/*
 * Keeps a map unit's passive skill buffs and each union's disperse-storm end time in BuffUnitInfo,
 * applying server notices. Buff changes fire OnPassiveBuffChanged, and storm changes refresh
 * BuildingBattleTroopComp's storm display. While the unit is in the scene, a self-rescheduling
 * timer ticks once per DamageInterval from CUnitConfigCity for its TypeID. Each tick plays the
 * attack effect for monuments and thrones, and shows a "-0" damage text when the defending union
 * is inside an active storm. Buff and storm queries compare stored end times with GameTime.Time.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;
using UI;

namespace Map
{
    public sealed class BuffComp : UnitComp
    {
        /// <summary>
        /// Handle of the pending auto-attack timer; 0 means none is scheduled.
        /// </summary>
        private long mAutoAttackTimer = 0L;

        #region 事件

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateMapPassiveSkillDataNtf(UpdateMapPassiveSkillDataNtf ntf)
        {
            // Updates are written first and removals applied after, so an ID that appears in both
            // lists ends up removed.
            foreach (var kv in ntf.updatePassiveSkillDatas)
            {
                mBuffUnitInfo.passiveSkillData[kv.Key] = kv.Value;
            }
            foreach (var buffId in ntf.removeIds)
            {
                mBuffUnitInfo.passiveSkillData.Remove(buffId);
            }
            // Fires one event per notice, however many entries changed.
            EventMgr.I.FireEvent(TEventType.OnPassiveBuffChanged, Master.ID);
        }
        
        [MsgHandler(MsgScopeType.Scene)]
        private void OnRemoveMapPassiveSkillBuffNtf(RemoveMapPassiveSkillBuffNtf ntf)
        {
            // The event fires only if an entry was actually removed.
            if (mBuffUnitInfo.passiveSkillData.Remove(ntf.buffId))
            {
                EventMgr.I.FireEvent(TEventType.OnPassiveBuffChanged, Master.ID);
            }
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateDisperseStormEndTimeNtf(UpdateDisperseStormEndTimeNtf ntf)
        {
            // One end time per union; a new notice overwrites the previous one.
            mBuffUnitInfo.disperseStormEndTimes[ntf.unionID] = ntf.endTime;
            this.GetComponent<BuildingBattleTroopComp>().ShowDisappearStormEffectInfo();
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnRemoveDisperseStormEndTimeNtf(RemoveDisperseStormEndTimeNtf ntf)
        {
            mBuffUnitInfo.disperseStormEndTimes.Remove(ntf.unionID);
            this.GetComponent<BuildingBattleTroopComp>().ShowDisappearStormEffectInfo();
        }

        #endregion
        
        
        
        private BuffUnitInfo mBuffUnitInfo;

        
        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mBuffUnitInfo = unitInfo.buffUnitInfo ??= new BuffUnitInfo();
        }

        public override void EnterScene()
        {
            base.EnterScene();
            StartAutoAttackTimer();
        }

        public override void ExitScene()
        {
            base.ExitScene();
            CancelAutoAttackTimer();
        }

        /// <summary>
        /// A buff counts only while its endTime is strictly after now; expired entries stay stored
        /// but report false.
        /// </summary>
        public bool HasBuff(long buffID)
        {
            if (mBuffUnitInfo.passiveSkillData.TryGetValue(buffID, out var data))
                return data.endTime > GameTime.Time;

            return false;
        }

        /// <summary>
        /// Same expiry rule as HasBuff: returns null both for a missing buff and for an expired
        /// one.
        /// </summary>
        public PassiveSkillCityData GetBuffData(long buffID)
        {
            var data = mBuffUnitInfo.passiveSkillData.GetValueOrDefault(buffID);
            if (data == null)
                return null;
            if (data.endTime <= GameTime.Time)
                return null;
            return data;
        }

        #region 自动伤害Buff

        /// <summary>
        /// Cancels first so a restart never leaves two timers. A zero or missing DamageInterval
        /// disables ticking. autoAttackStartTime is kept in the unit data, so on re-entry the
        /// schedule resumes from the last tick. Example: start 1000, interval 5000, now 3000 gives
        /// a timer in 3000; at now 7000 dt is negative and the tick runs at once.
        /// </summary>
        private void StartAutoAttackTimer()
        {
            CancelAutoAttackTimer();
            
            long delataTime = CUnitConfigCity.I(Master.TypeID)?.DamageInterval ?? 0L;
            if(delataTime == 0L)
                return;
            
            long now = GameTime.Time;
            if (mBuffUnitInfo.autoAttackStartTime == 0L)
            {
                mBuffUnitInfo.autoAttackStartTime = now;
            }
            
            var startAutoAttackTime = mBuffUnitInfo.autoAttackStartTime + delataTime;
            long dt = startAutoAttackTime - GameTime.Time;
            if (dt > 0)
            {
                mAutoAttackTimer = GetComponent<TimerComp>().AddTimer(dt, OnAutoAttack);
            }
            else
            {
                // The overdue tick runs synchronously; it resets the start time to now, so missed
                // intervals collapse into one tick.
                OnAutoAttack(0);
            }
        }

        /// <summary>
        /// Stamps the tick time before rescheduling, so the next StartAutoAttackTimer computes dt
        /// as exactly one interval.
        /// </summary>
        private void OnAutoAttack(float a)
        {
            mBuffUnitInfo.autoAttackStartTime = GameTime.Time;
            AddDamageDebuff();
            StartAutoAttackTimer();
        }
        
        private void OnAddDamageDebuff(float a)
        {
            AddDamageDebuff();
        }

        private void AddDamageDebuff()
        {
            // 纪念碑需要添加播放攻击动画
            switch (Master.UnitType)
            {
                case CUnitType.EXPD_MONUMENT:
                    GetComponent<ExpdMonumentComp>().PlayAttackEffect();
                    break;
                case CUnitType.EXPD_THRONE:
                    GetComponent<ExpdThroneComp>().PlayAttackEffect();
                    break;
            }
            
            // A unit without BuildingBattleTroopComp gives 0, which skips the damage text.
            var defendUnionId = this.GetComponent<BuildingBattleTroopComp>()?.DefendUnionId ?? 0;
            if (defendUnionId != 0 && InDisperseStorm(defendUnionId))
            {
                BattleDamageData damageData = new BattleDamageData()
                {
                    damageShowStr = "-0",
                    typ = DamageType.Normal,
                    followUnit = Master,
                    scaleFactor = 1.5f,
                };

                EventMgr.I.FireEvent(TEventType.OnJumpBattleText, damageData, true);
            }
        }

        private void CancelAutoAttackTimer()
        {
            if (mAutoAttackTimer != 0L)
            {
                GetComponent<TimerComp>().DelTimer(mAutoAttackTimer);
                mAutoAttackTimer = 0L;
            }
        }

        #endregion

        #region 驱散暴风雪

        /// <summary>
        /// No entry means no storm; otherwise the storm lasts until, but not including, its end
        /// time.
        /// </summary>
        public bool InDisperseStorm(long unionID)
        {
            if (!mBuffUnitInfo.disperseStormEndTimes.TryGetValue(unionID, out var endTime))
                return false;
            
            return GameTime.Time < endTime;
        }

        #endregion


        public long AutoAttackStartTime => mBuffUnitInfo.autoAttackStartTime;

        /// <summary>
        /// End of the current interval, e.g. start 1000 plus interval 5000 gives 6000; the interval
        /// is read from config on each access.
        /// </summary>
        public long AutoAttackEndTime => DamageInterval + AutoAttackStartTime;
        
        public long DamageInterval => CUnitConfigCity.I(Master.TypeID)?.DamageInterval ?? 0L;
    }
}

/*
 * Shows a union trap's name and a per-second status line on the map. ShowStateInfo takes a
 * snapshot of battle end, open-window end and cooldown end from the trap component, the player's
 * UnionMeta and the trap-fight time cycle, and stores them as absolute times in fields.
 * ShowStateInfoImp runs every second through PerSecondUpdate and picks one message from that
 * snapshot in a fixed order: battle countdown, open window, cooldown, then a reload once every
 * snapshot time has passed. The trap-battle-start event retakes the snapshot and the union summary
 * event updates the name, each only for the trap's own union.
 */
using Cysharp.Threading.Tasks;
using System;
using GameCommon;
using GameEvent;
using Logic;
using Map;
using Render.Scene;
using Unit = Map.Unit;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;

namespace UI
{
    public class MapWidgetUnionTrap : MapWidgetUnitBase<UIHUDGuildBuilding>
    {
        /// <summary>
        /// End of the open trap-fight cycle; it is set only when there is no cooldown and the cycle
        /// is open, otherwise it is 0.
        /// </summary>
        private long mOpenEndTime;          // 开放结束时间
        /// <summary>
        /// Absolute time once ShowStateInfo has run: the relative cooldown is added to the current
        /// time, for example 300 at time 1000 becomes 1300. A value of 0 means no cooldown.
        /// </summary>
        private long mOpenCd;               // 下一次可开放时间// 冷却cd
        /// <summary>
        /// Non-zero only while the trap has a boss and its battle ends in the future.
        /// </summary>
        private long mBattleFinishTime;
        private long mUnionID;
        /// <summary>
        /// Guards ShowStateInfoImp's reload so that ShowStateInfo, which calls back into
        /// ShowStateInfoImp, cannot recurse without end.
        /// </summary>
        private bool mReloadingState;
        public MapWidgetUnionTrap(HUDMapManager manager) : base(manager)
        {
            // A trap has no power or movement display, so both roots are hidden for good.
            Element.SetPowerRootVisible(false);
            Element.SetMoveRootVisible(false);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.UnionTrapStartBattle, OnUnionTrapStartBattle, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshUnionSummaryInfo, OnRefreshUnionSummaryInfo, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnShown() 
        {
            base.OnShown();
            Unit unit = Master;
            if (unit == null)
            {
                return;
            }
            
            long unionId = unit.UnionID;
            string name = unit.Name;
            Element.ShowUnionTrapInfo(unionId, name);
            ShowStateInfo();
        }

        private void OnRefreshUnionSummaryInfo(long unionId)
        {
            Unit unit = Master;
            // Also returns when Master is null, since a null UnionID never equals a long.
            if (unit?.UnionID != unionId)
            {
                return;
            }

            string name = unit.Name;
            Element.ShowUnionTrapInfo(unionId, name);
        }

        private void OnUnionTrapStartBattle(long unionID)
        {
            if (Master?.UnionID != unionID)
            {
                return;
            }
            
            ShowStateInfo();
        }

        protected override void OnHidden()
        {
            Element.Hide();
        }

        protected override void PerSecondUpdate()
        {
            base.PerSecondUpdate();
            // The text is rebuilt from the stored snapshot each second so the countdowns advance
            // without new server data.
            ShowStateInfoImp();
        }

        private void ShowStateInfo()
        {
            var comp = Master?.GetComponent<UnionTrapComp>();
            if (comp == null)
            {
                // No trap component means no status text at all.
                Element.ShowStateInfo("");
                return;
            }
            
            mUnionID = comp.UnionID;
            var myUnionMeta = G.Player.GetMeta<UnionMeta>();
            mBattleFinishTime = 0;
            // A past finish time, or no boss, leaves mBattleFinishTime at 0 so the battle branch
            // is skipped.
            if (comp.BossID > 0 && comp.BattleFinishTime > GameTime.Time)
            {
                mBattleFinishTime = comp.BattleFinishTime;
            }
            var timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();
            
            mOpenCd = myUnionMeta.GetTrapOpenCd();
            mOpenEndTime = 0;
            // The open window is looked up only when there is no cooldown, so a cooldown and an
            // open window are never both in the snapshot.
            if (mOpenCd == 0)
            {
                if (timeCycleMeta.IsTimeCycleOpen((int)alteria.TimeCycleType.TimeCycleTrapFightInterval))
                {
                    mOpenEndTime = timeCycleMeta.GetEndTime((int)alteria.TimeCycleType.TimeCycleTrapFightInterval);
                }
            }
            if (mOpenCd > 0)
            {
                mOpenCd += GameTime.Time;
            }
            ShowStateInfoImp();
        }

        private void ShowStateInfoImp()
        {
            // The open marker is reset on every tick; only the not-yet-opened branch turns it back
            // on.
            Element.ShowStateOpen(false);
            var myUnionMeta = G.Player.GetMeta<UnionMeta>();
            // Traps of other unions show no status; an mUnionID of 0 passes this check.
            if (mUnionID > 0 && mUnionID != myUnionMeta.UnionID)
            {
                Element.ShowStateInfo("");
                return;
            }

            long curTime = GameTime.Time;
            if (mBattleFinishTime > curTime)
            {
                var time = UIHelper.GetFormatTime((mBattleFinishTime - curTime), true, true, true);
                Element.ShowStateInfo(LocalizationMgr.Format("Text_Guild_Trap_State_3", time));
                return;
            }
            
            TimeCycleMeta timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();
            
            if (mOpenEndTime > curTime)
            {
                // A battle time that is non-zero but already past means the snapshot is stale
                // inside the open window, so it is retaken.
                if (mBattleFinishTime > 0)
                {
                    ShowStateInfo();
                    return;
                }
                
                if (myUnionMeta.IsTrapOpened)
                {
                    // Once the trap has been opened, the countdown runs to the next start of the
                    // trap-fight cycle.
                    var time = UIHelper.GetFormatTime(timeCycleMeta.GetNextFireStartTime((int)alteria.TimeCycleType.TimeCycleTrapFightInterval) - curTime, true, true, true);
                    Element.ShowStateInfo(LocalizationMgr.Format("Text_Guild_Trap_State_1", time));
                }
                else
                {
                    Element.ShowStateOpen(true);
                    // The automatic open time is the cycle start's date, taken through
                    // GetUtcDateTime, combined with the union's TrapHour and TrapMinute at second
                    // 0; for example 20 and 30 give 20:30:00 on that date.
                    var tempTime = GameTime.GetUtcDateTime(timeCycleMeta.GetStartTime((int)alteria.TimeCycleType.TimeCycleTrapFightInterval));
                    var serverOpenTime = GameTime.GetUtcTimestamp(new DateTime(tempTime.Year,tempTime.Month,tempTime.Day,myUnionMeta.TrapHour,myUnionMeta.TrapMinute,0));
                    // After the automatic open time has passed, the line is left empty.
                    if (serverOpenTime > curTime)
                    {
                        var time = UIHelper.GetFormatTime(serverOpenTime - curTime, true, true, true);
                        Element.ShowStateInfo(LocalizationMgr.Format("Text_Actv_Time_auto_start", time));
                    }
                    else
                    {
                        Element.ShowStateInfo("");
                    }
                }

                return;
            }
            
            if (mOpenCd > curTime)
            {
                var time = UIHelper.GetFormatTime(mOpenCd - curTime, true, true, true);
                Element.ShowStateInfo(LocalizationMgr.Format("Text_Guild_Trap_State_1", time));
                return;
            }
            
            // Every snapshot time has passed, so the snapshot is retaken once; if the fresh data
            // is still all in the past, the nested call reaches this point with the flag set and
            // skips the reload.
            if (!mReloadingState)
            {
                mReloadingState = true;
                try
                {
                    ShowStateInfo();   // 刷新状态
                }
                finally
                {
                    mReloadingState = false;
                }
            }
            // This also runs after a reload, so the tick ends with empty text, and the next
            // second's tick shows the text from the fresh snapshot.
            Element.ShowStateInfo("");
        }
    }
}

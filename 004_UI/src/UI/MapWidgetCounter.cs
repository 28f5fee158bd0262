/*
 * Decides whether a to-do icon shows above a counter furniture; clicking it opens the to-do list
 * window. A diamond rebate element is created alongside and refreshed and unloaded with it. Load
 * registers game events and the counter system's customer-count callback, and each of these
 * re-runs RefreshVisible; unload removes them all. RefreshVisible walks an ordered chain of hide
 * and show checks. When every unlocked recruitment is still running, it stores the earliest finish
 * time, which the per-second update compares with game time so the check runs again once that
 * moment passes.
 */
using Framework;
using GameCommon;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Render.Scene.CounterSystem;

namespace UI
{
    public class MapWidgetCounter : MapWidgetBase<Render.Scene.FurnitureComp, UIHUDToDo>
    {
        /// <summary>
        /// Earliest game time at which RefreshVisible must run again, or null when no recruitment
        /// countdown is pending. Cleared at the start of each refresh and rebuilt only in the
        /// recruitment loop.
        /// </summary>
        private long? mRefreshDelayTime;
        private UIHUDToDo mToDo;
        private UIHUDDiamondRebate mDiamondRebate;

        public MapWidgetCounter(HUDMapManager manager) : base(manager)
        {
            Element.onClick = this.OnClick;
            mDiamondRebate = CreateElement<UIHUDDiamondRebate>();
        }

        protected override void OnLoadUnit()
        {
            Name = $"MapWidgetCounter{Data.Master.ID}";
            if (mFollowUnitObj == null)
            {
                mFollowUnitObj = Data.GetHeadRoot();
            }

            // Evaluate both elements right away so they are correct before any event arrives.
            this.RefreshVisible();
            mDiamondRebate.RefreshVisible();

            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SoldierRecruitInfoChanged, OnSoldierRecruitInfoChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.OnRemoveTroop, OnRemoveTroop, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnCreateTroop, OnCreateTroop, this);
            GameEvent.EventMgr.I.RegisterEvent<List<alteria.TroopInfoData>>(GameEvent.TEventType.OnTroopUpdate, OnTroopUpdate, this);
            GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);

            // The counter system may be absent; when present, changes in its customer count can
            // hide or show the icon.
            var countSystem = Data.GetSystem<Render.Scene.CounterSystem>();
            if (countSystem != null)
            {
                countSystem.OnCustomerCountChanged += OnCustomerCountChanged;
            }
        }

        private void OnCustomerCountChanged()
        {
            this.RefreshVisible();
        }

        private void OnFunctionStateChange(int functionID, bool arg2)
        {
            if (functionID == (int)GameCommon.Const.FunctionType.ToDoList)
            {
                this.RefreshVisible();
            }
        }

        protected override void PerSecondUpdate()
        {
            base.PerSecondUpdate();
            // Example: a recruitment ending at time 500 is picked up by the first tick at or after
            // 500. The delay is cleared before the refresh, which may store a new one.
            if (mRefreshDelayTime.HasValue && mRefreshDelayTime <= GameCommon.GameTime.Time)
            {
                mRefreshDelayTime = null;
                RefreshVisible();
            }
        }

        private void OnTroopUpdate(List<alteria.TroopInfoData> obj)
        {
            RefreshVisible();
        }

        private void OnCreateTroop(long obj)
        {
            RefreshVisible();
        }

        private void OnRemoveTroop(List<long> obj)
        {
            RefreshVisible();
        }

        private void OnSoldierRecruitInfoChanged()
        {
            this.RefreshVisible();
        }

        protected override void OnUnLoadUnit()
        {
            base.OnUnLoadUnit();
            mDiamondRebate.OnUnLoadUnit();
            // A single call drops every event registered with this widget as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);

            // Data may already be gone at unload, hence the null-conditional lookup.
            var countSystem = Data?.GetSystem<Render.Scene.CounterSystem>();
            if (countSystem != null)
            {
                countSystem.OnCustomerCountChanged -= OnCustomerCountChanged;
            }
        }

        private void RefreshVisible()
        {
            // Reset first so only countdowns found in this pass schedule the next refresh.
            mRefreshDelayTime = null;
            //先隐藏
            if (!UIHelper.IsUnlock(GameCommon.Const.FunctionType.ToDoList, false))
            {
                // Hidden while the to-do feature is locked.
                Element.Active = false;
                return;
            }

            // A waiting customer, or any unit counted by the counter system, hides the icon. These
            // checks outrank every reason to show it.
            if (Logic.G.Player.GetMeta<Logic.TradeMeta>().IsHaveCustomerWaitToServe())
            {
                Element.Active = false;
                return;
            }

            // A missing counter system counts as zero units.
            if ((Data.GetSystem<Render.Scene.CounterSystem>()?.UnitCount ?? 0) > 0)
            {
                Element.Active = false;
                return;
            }
            
            var buildingMeta = Logic.G.Player.GetMeta<Logic.BuildingMeta>();
            // A building upgrade queue that is not full is enough to show the icon; the later
            // checks run only when it is full.
            bool noBuildingAvaliable = buildingMeta.IsUpgradeQueueFull();
            if (!noBuildingAvaliable)
            {
                Element.Active = true;
                return;
            }

            // For each player soldier type whose building is unlocked, the icon shows at once if
            // no recruitment is running or if one has finished but not been collected.
            foreach (var soldierType in GameCommon.Const.SoldierConst.SoldierType.AllPlayerSoldierTypes)
            {
                // Soldier types with no mapped building fall back to ID 0, which is passed to the
                // unlock check as is.
                int buildingID = GameCommon.Cfg.CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(soldierType, 0);
                bool bUnlock = buildingMeta.IsBuildingUnlocked(buildingID);
                if (bUnlock)
                {
                    var recruitInfo = Logic.G.Player.GetMeta<Logic.SoldierMeta>().GetSoldierRecruitInfo(soldierType);
                    if (recruitInfo == null)//当前没有征兵
                    {
                        Element.Active = true;
                        return;
                    }
                    else if (recruitInfo.GetLeftTime() <= 0)//征兵已经产生-但还没点击
                    {
                        Element.Active = true;
                        return;
                    }
                    else
                    {
                        // While recruiting, keep the smallest end time after speed-ups. For
                        // example, end times 800 and 650 leave 650, so the icon is rechecked when
                        // the first one finishes.
                        long endTime = recruitInfo.GetEndTimeAfterSpeedUp();
                        mRefreshDelayTime = mRefreshDelayTime.HasValue ? Math.Min(mRefreshDelayTime.Value, endTime) : endTime;
                    }
                }
            }

            // With all recruitment busy, a free troop queue shows the icon; failing that,
            // visibility follows the tech meta's red-point check.
            if (Logic.G.Player.GetMeta<Logic.TroopMeta>().HaveFreeQueue)
            {
                Element.Active = true;
                return;
            }

            var meta = Logic.G.Player.GetMeta<Logic.TechMeta>();
            Element.Active = meta.CheckHaveRedPoint();
        }

        private void OnClick()
        {
            WndMgr.Show<UIToDoList>();
        }
    }
}

/*
 * Keeps four HUD elements over a throne map unit: an info panel with name, union and battle
 * countdown; a defender badge; a storm panel with attack cooldown and a rules button; and a
 * message board. All four are created once in the constructor. BindFollowObj anchors the info
 * panel to the unit's NameRoot and the rest to its HeadRoot. OnShown runs one per-second tick and
 * a full RefreshUI; later events refresh only the part tied to this unit. mCts is shared by
 * RefreshUI, OnHidden and CancelCts, so a pending union info request is cancelled before a new one
 * starts and whenever the widget hides.
 */
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine;
using Object = UnityEngine.Object;
using Map;
using GARBEZO.Localization;
using System.Threading;
using GameCommon.Cfg;

namespace UI
{
    public class MapWidgetThrone : MapWidgetUnitBase
    {
        UIHUDMonumentInfo mThroneInfo;
        UIHUDMonumentOwner mThroneOwner;
        UIHUDMonumentStorm mThroneStorm;
        UIHUDWonderMessage mWonderMessage;
        /// <summary>
        /// Non-null only while a union info request started by RefreshUI may be pending; CancelCts
        /// cancels, disposes and clears it.
        /// </summary>
        CancellationTokenSource mCts;
        
        public MapWidgetThrone(HUDMapManager manager) : base(manager)  
        {
            mThroneInfo = CreateElement<UIHUDMonumentInfo>();
            mThroneOwner = CreateElement<UIHUDMonumentOwner>();
            mThroneStorm = CreateElement<UIHUDMonumentStorm>();
            mThroneStorm.onClickBtnTips = OnClickMonumentInfo;
            mWonderMessage = CreateElement<UIHUDWonderMessage>();
        }

        protected override void BindFollowObj()
        {
            var display = Master?.GetComponent<Map.DisplayComp>();
            if (display == null)
            {
                return;
            }
            
            // Binding happens once: after mFollowUnitObj is set, later calls leave every follow
            // transform as it is.
            if (mFollowUnitObj == null)
            {
                var bindPoint = display.BindPointData;
                if (bindPoint != null)
                {
                    mFollowUnitObj = bindPoint.NameRoot;
                    mThroneInfo.FollowTrans = bindPoint.NameRoot;
                    mThroneOwner.FollowTrans = bindPoint.HeadRoot;
                    mThroneStorm.FollowTrans = bindPoint.HeadRoot;
                    mWonderMessage.FollowTrans = bindPoint.HeadRoot;
                }
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            PerSecondUpdate();
            Name = "Throne_".Append(UnitID);
            RefreshUI();
            mWonderMessage.Refresh(Master);
        }

        protected override void OnHidden()
        {
            // Cancelling before the base hide stops a pending union info request from filling the
            // panel while the widget is hidden.
            CancelCts();
            base.OnHidden();
        }

        protected override void OnDestroyed()
        {
            // Clearing the callback drops the storm element's reference back to this widget.
            mThroneStorm.onClickBtnTips = null;
            base.OnDestroyed();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnExpdThroneInfoChanged, OnExpdThroneInfoChanged, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnExpdThroneDefendUnionChanged, OnExpdThroneDefendUnionChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnMessageBoardChanged, OnMessageBoardChanged, this);
        }    
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes the three handlers registered above, because each was registered
            // with this widget as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void CancelCts()
        {
            if (mCts == null)
            {
                return;
            }
            mCts.Cancel();
            mCts.Dispose();
            // Resetting to null lets CancelCts run repeatedly, from RefreshUI and from OnHidden,
            // without disposing twice.
            mCts = null;
        }

        private void OnExpdThroneInfoChanged(long unitID)
        {
            if (UnitID != unitID)
            {
                return;
            }
            
            RefreshUI();
        }
        
        private void OnExpdThroneDefendUnionChanged(long unitID, long defendUnionId)
        {
            if (unitID != UnitID)
            {
                return;
            }
            RefreshUI();
        }
        
        protected override void PerSecondUpdate()
        {
            var throne = Master?.GetComponent<ExpdThroneComp>();
            if (throne == null)
            {
                // With no throne component the whole widget is hidden and the base tick is
                // skipped.
                Active = false;
                return;
            }
            base.PerSecondUpdate();
            if (throne.IsInThroneBattle())
            {
                // Remaining battle time is BattleEndTime minus the current game time; for example
                // an end of 1000 at time 940 formats a difference of 60.
                var time = UIHelper.GetFormatTime(throne.BattleEndTime - GameTime.Time);
                mThroneInfo.ShowState(LocalizationMgr.Format("Text_Wonder_State_3", time));
            }
            else
            {
                mThroneInfo.HideState();
            }
        }

        private void RefreshUI()
        {
            // The remaining-time display and any pending union request are cleared first, so each
            // refresh starts from a blank state.
            mThroneInfo.HideTimeRemain();
            CancelCts();
            var throne = Master?.GetComponent<ExpdThroneComp>();
            if (throne == null)
            {
                Active = false;
                return;
            }
            
            var monumentName = Master.Name;
            // A held throne shows the raw unit name and starts a cancellable load of the holding
            // union's info. An unheld one uses the name as a localisation key and clears the
            // monument icon.
            if (throne.UnionID > 0)
            {
                mThroneInfo.RefreshName(monumentName);
                mCts = new CancellationTokenSource();
                mThroneInfo.ShowUnionInfo(throne.UnionID, monumentName, mCts.Token);
            }
            else
            {
                mThroneInfo.RefreshName(LocalizationMgr.Get(monumentName));
                mThroneInfo.RefreshMonumentIcon(string.Empty);
            }

            if (throne.DefendUnionID > 0)
            {
                mThroneOwner.Active = true;
                // The flag is true only when the defending union is the local player's union; with
                // no player or union meta the comparison is against null and yields false.
                mThroneOwner.RefreshUnionBg(throne.DefendUnionID == G.Player?.GetMeta<UnionMeta>()?.UnionID);
                mThroneOwner.ShowUnionInfo(throne.DefendUnionID);
            }
            else
            {
                mThroneOwner.Active = false;
            }

            // The storm panel shows only while the vote state is Opening inside the KvK wonder
            // scene; otherwise its timer stops and the rest of the refresh is skipped.
            mThroneStorm.Active = throne.MonumentState == alteria.MonumentVoteState.Opening && throne.InKvkWonderScene;
            if (!mThroneStorm.Active)
            {
                mThroneStorm.StopAttackCoolDownTimer();
                return;
            }
            var comp = Master.GetComponent<BuffComp>();
            // A non-positive AutoAttackEndTime means no auto attack is scheduled. Otherwise the
            // timer starts with RefreshUI as its callback, so the whole widget is rebuilt when the
            // timer calls back.
            if (comp.AutoAttackEndTime <= 0)
            {
                mThroneStorm.StopAttackCoolDownTimer();
            }
            else
            {
                mThroneStorm.StartAttackCoolDownTimer(comp.AutoAttackEndTime, 
                    comp.DamageInterval, RefreshUI);
            }
        }

        private void OnClickMonumentInfo(UIHUDMonumentStorm storm)
        {
            // Only a city config carries a rule tips id; any other config type makes the click do
            // nothing.
            var config = Master.UnitConfig as CUnitConfigCityCfg;
            if (config == null)
            {
                return;
            }
            UIHelper.ShowRuleTips(config.RuleTipsID);
        }
        
        private void OnMessageBoardChanged(long unitID)
        {
            if (UnitID == unitID)
            {
                mWonderMessage.Refresh(Master);
            }
        }
    }
}

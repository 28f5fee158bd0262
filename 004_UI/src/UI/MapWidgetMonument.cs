/*
 * Draws the HUD for a monument city from four elements: name and state panel, defending union,
 * storm attack cooldown and message board. BindFollowObj attaches the info panel to the master's
 * name root and the other three to its head root. When shown, the widget runs the per-second
 * countdown update, refreshes everything and loads the message board. Info and defender change
 * events for this unit call RefreshUI again, and hiding cancels any pending union-info load
 * through the shared CancellationTokenSource.
 */
using Framework;
using Logic;
using Map;
using Render;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Render.Scene;
using System.Threading;
using GameEvent;

namespace UI
{
    public class MapWidgetMonument : MapWidgetUnitBase
    {
        private UIHUDMonumentInfo mMonumentInfo;
        private UIHUDMonumentOwner mMonumentOwner;
        private UIHUDMonumentStorm mMonumentStorm;
        private UIHUDWonderMessage mWonderMessage;
        /// <summary>
        /// Token source for the async union-info display; RefreshUI replaces it each time, and
        /// CancelCts cancels and disposes it.
        /// </summary>
        private CancellationTokenSource mCts;
        
        public MapWidgetMonument(HUDMapManager manager) : base(manager)
        {
            mMonumentInfo = this.CreateElement<UIHUDMonumentInfo>();
            mMonumentOwner = this.CreateElement<UIHUDMonumentOwner>();
            mMonumentStorm = this.CreateElement<UIHUDMonumentStorm>();
            mMonumentStorm.onClickBtnTips = OnClickMonumentInfo;
            mWonderMessage = this.CreateElement<UIHUDWonderMessage>();
        }

        protected override void BindFollowObj()
        {
            var display = Master?.GetComponent<Map.DisplayComp>();
            if (display == null)
                return;
            
            if (mFollowUnitObj == null)
            {
                var pointData = display.BindPointData; // 绑定在城楼上的血条上
                if (pointData != null)
                {
                    mFollowUnitObj = pointData.NameRoot;
                    mMonumentInfo.FollowTrans = pointData.NameRoot;
                    mMonumentOwner.FollowTrans = pointData.HeadRoot;
                    mMonumentStorm.FollowTrans = pointData.HeadRoot;
                    mWonderMessage.FollowTrans = pointData.HeadRoot;
                }
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            PerSecondUpdate();
            Name = $"Monument_{UnitID}";
            RefreshUI();
            mWonderMessage.Refresh(Master);
        }

        /// <summary>
        /// Cancels the pending union-info load before the base class hides the widget.
        /// </summary>
        protected override void OnHidden()
        {
            CancelCts();
            base.OnHidden();
        }

        protected override void OnDestroyed()
        {
            // Clears the storm click callback so the element keeps no reference to this widget
            // after destroy.
            mMonumentStorm.onClickBtnTips = null;
            base.OnDestroyed();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnExpdMonumentInfoChanged, OnExpdMonumentInfoChanged,this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnExpdMonumentDefendUnionChanged, OnExpdMonumentDefendUnionChanged,this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnMessageBoardChanged, OnMessageBoardChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// Repeated calls do nothing, because mCts is null after the first call.
        /// </summary>
        private void CancelCts()
        {
            if (mCts == null) return;
            mCts.Cancel();
            mCts.Dispose();
            mCts = null;
        }
        
        private void OnExpdMonumentInfoChanged(long unitID)
        {
            if (UnitID != unitID)
                return;

            RefreshUI();
        }

        private void OnExpdMonumentDefendUnionChanged(long unitID, long defendUnionId)
        {
            if (unitID != UnitID)
                return;

            RefreshUI();
        }
        
        protected override void PerSecondUpdate()
        {
            var monumentComp = Master?.GetComponent<ExpdMonumentComp>();
            // Without the monument component the widget hides itself, and the base update is
            // skipped.
            if (monumentComp == null)
            {
                Active = false;
                return;
            }
            
            base.PerSecondUpdate();
            if (monumentComp.MonumentState == MonumentVoteState.Opening)
            {
                // The remaining battle time is BattleEndTime minus the current GameTime, formatted
                // for the state line.
                string leftTime = UIHelper.GetFormatTime(monumentComp.BattleEndTime - GameTime.Time, true, true, true);
                mMonumentInfo.ShowState(LocalizationMgr.Format("Text_Wonder_State_3", leftTime));
                // A DefendUnionID of 0 means no defender, so a fixed occupy text replaces the
                // defender's remaining time.
                if (monumentComp.DefendUnionID == 0)
                {
                    mMonumentInfo.ShowTimeRemain("Text_wonder_occupy_state_1");
                }
                else
                {
                    leftTime = UIHelper.GetFormatTime(monumentComp.UnionRemainderDefendTime, true, true, true);
                    mMonumentInfo.ShowTimeRemain(LocalizationMgr.Format("Text_wonder_occupy_state", leftTime));
                }
            }
            else
            {
                mMonumentInfo.HideState();
                mMonumentInfo.HideTimeRemain();
            }
        }

        private void RefreshUI()
        {
            // Cancels the previous union-info load before a new token is created for this refresh.
            CancelCts();
            var monumentComp = Master?.GetComponent<ExpdMonumentComp>();
            if (monumentComp == null)
            {
                Active = false;
                return;
            }

            var cityName = Master.Name;
            // A positive UnionID shows the raw name plus the union's info. Otherwise the name is
            // used as a localization key and the icon is cleared.
            if (monumentComp.UnionID > 0)
            {
                mMonumentInfo.RefreshName(cityName);
                mCts = new CancellationTokenSource();
                mMonumentInfo.ShowUnionInfo(monumentComp.UnionID, cityName, mCts.Token);
            }
            else
            {
                mMonumentInfo.RefreshName(LocalizationMgr.Get(cityName));
                mMonumentInfo.RefreshMonumentIcon(string.Empty);
            }
            
            // The defender panel shows only in the Opening state with a defender set; its
            // background marks whether that defender is the player's own union.
            if (monumentComp.MonumentState == MonumentVoteState.Opening && monumentComp.DefendUnionID > 0)
            {
                mMonumentOwner.Active = true;
                mMonumentOwner.RefreshUnionBg(monumentComp.DefendUnionID == G.Player?.GetMeta<UnionMeta>()?.UnionID);
                mMonumentOwner.ShowUnionInfo(monumentComp.DefendUnionID);
            }
            else
            {
                mMonumentOwner.Active = false;
            }

            // The storm panel needs the Opening state and the KvK wonder scene. When it is hidden,
            // its cooldown timer stops and RefreshUI ends here.
            mMonumentStorm.Active = monumentComp.MonumentState == MonumentVoteState.Opening && monumentComp.InKvkWonderScene;
            if (!mMonumentStorm.Active)
            {
                mMonumentStorm.StopAttackCoolDownTimer();
                return;
            }
            var buffComp = Master.GetComponent<BuffComp>();
            // RefreshUI is the timer's callback, so each cooldown end redraws and starts the next
            // timer. The master is expected to have a BuffComp.
            mMonumentStorm.StartAttackCoolDownTimer(buffComp.AutoAttackEndTime, buffComp.DamageInterval, RefreshUI);
        }
        
        /// <summary>
        /// Shows the city config's rule tips; masters whose config is not a city config do nothing.
        /// </summary>
        private void OnClickMonumentInfo(UIHUDMonumentStorm storm)
        {
            var cityCfg = Master.UnitConfig as CUnitConfigCityCfg;
            if (cityCfg == null) return;
            
            UIHelper.ShowRuleTips(cityCfg.RuleTipsID);
        }
        
        private void OnMessageBoardChanged(long unitID)
        {
            // Message board changes for other units are ignored.
            if (UnitID == unitID)
            {
                mWonderMessage.Refresh(Master);
            }
        }
    }
}

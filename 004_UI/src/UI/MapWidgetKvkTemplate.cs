/*
 * Generic KVK building HUD. The main panel shows union info and battle state text. A storm panel
 * at the head root runs an attack cooldown timer, and its info button opens the unit's rule tips.
 * State text and the storm timer are driven only for unit types 4 and 20, with the type captured
 * on each show. Battle state changes and defend-troop events for this unit refresh both the union
 * info and the state.
 */
using Framework;
using GameCommon.Cfg;
using Map;
using Unit = Map.Unit;

namespace UI
{
    public class MapWidgetKvkTemplate : MapWidgetUnitBase<UIHUDKVKBuilding>
    {
        /// <summary>
        /// Unit type captured on show; 0 when the unit is missing.
        /// </summary>
        private int mUnitType;
        /// <summary>
        /// True only for unit types 4 and 20; gates every state and storm refresh.
        /// </summary>
        private bool mShow;
        private UIHUDMonumentStorm mMonumentStorm;

        public MapWidgetKvkTemplate(HUDMapManager manager) : base(manager)
        {
            // The level row is hidden here, and nothing in this widget shows it again.
            Element.SetTowerLevelVisible(false);

            mMonumentStorm = this.CreateElement<UIHUDMonumentStorm>();
            // The info button opens rule tips only when the unit config is a city config.
            mMonumentStorm.onClickBtnTips = OnClickMonumentInfo;
        }

        protected override void OnShown()
        {
            mUnitType = Master?.UnitType ?? 0;
            mShow = mUnitType == 4 || mUnitType == 20;
            Element.Show();

            RefreshBuildingInfo();
            RefreshStateInfo();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            Element.Hide();
        }

        protected override void BindFollowObj()
        {
            base.BindFollowObj();
            var display = Master.GetComponent<Map.DisplayComp>();
            // The main panel follows the name root and the storm panel the head root, rebound on
            // every bind.
            Element.FollowTrans = display.BindPointData.NameRoot;
            mMonumentStorm.FollowTrans = display.BindPointData.HeadRoot;
        }

        protected override void PerSecondUpdate()
        {
            base.PerSecondUpdate();
            if (!mShow || Master == null)
            {
                return;
            }

            // Only Prepare ticks each second, to update the opening countdown.
            if (Master.BelongScene.GetSystem<CrossSystem>().BattleState == alteria.KvkBattleState.Prepare)
            {
                RefreshStateInfo();
            }
        }

        private void RefreshStateInfo()
        {
            var unit = Master;
            if (!mShow || unit == null) return;
            var crossSystem = unit.BelongScene.GetSystem<CrossSystem>();
            switch (crossSystem.BattleState)
            {
                case alteria.KvkBattleState.Prepare:
                {
                    var time = crossSystem.KvkBattleOpenTime > 0 ? UIHelper.GetFormatTime(crossSystem.KvkBattleOpenTime - GameCommon.GameTime.Time) : "";
                    Element.SetStateVisible(true);
                    Element.RefreshTimeLabel(GARBEZO.Localization.LocalizationMgr.Format("Text_Wonder_State_1", time));
                    mMonumentStorm.Active = false;
                    mMonumentStorm.StopAttackCoolDownTimer();
                    break;
                }
                case alteria.KvkBattleState.Battle:
                {
                    Element.SetStateVisible(false);
                    // In Battle the storm panel shows only for unit types in the storm type set;
                    // otherwise its timer is stopped.
                    mMonumentStorm.Active = GameCommon.Const.CUnitType.sNeedShowStormType.Contains(Master.UnitType);
                    if (!mMonumentStorm.Active)
                    {
                        mMonumentStorm.StopAttackCoolDownTimer();
                    }
                    else
                    {
                        var buffComp = Master.GetComponent<BuffComp>();
                        // RefreshStateInfo is passed as the timer's callback, so the timer can
                        // re-run the state check with fresh buff values.
                        mMonumentStorm.StartAttackCoolDownTimer(buffComp.AutoAttackEndTime, buffComp.DamageInterval, RefreshStateInfo);
                    }
                    break;
                }
                case alteria.KvkBattleState.Finish:
                {
                    Element.SetStateVisible(true);
                    Element.RefreshTimeLabel(GARBEZO.Localization.LocalizationMgr.Get("Text_Kvk_Building_Closed"));
                    mMonumentStorm.Active = false;
                    mMonumentStorm.StopAttackCoolDownTimer();
                    break;
                }
            }
        }
        
        private void RefreshBuildingInfo()
        {
            var comp = BattleComp;
            if (comp == null) return;
            var name = Master.Name;
            Element.ShowUnionInfo(GARBEZO.Localization.LocalizationMgr.Get(name), comp.DefendUnionId, Master.ServerID, Master.UnitConfig); 
        }

         /// <summary>
         /// Union info first, then state text and the storm panel.
         /// </summary>
         private void RefreshAll()
         {
             RefreshBuildingInfo();
             RefreshStateInfo();
         }
         
         private void OnClickMonumentInfo(UIHUDMonumentStorm storm)
         {
             // Configs of other types make the click do nothing.
             var config = Master.UnitConfig as CUnitConfigCityCfg;
             if (config == null) return;
             UIHelper.ShowRuleTips(config.RuleTipsID);
         }

        private void OnKvKBattleStateChanged()
        {
            RefreshAll();
        }

        private void OnUnitDefendTroopIdsChanged(long id)
        {
            // Only defend-troop changes for this widget's unit refresh it.
            if (id == UnitID)
            {
                RefreshAll();
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.KvKBattleStateChanged, OnKvKBattleStateChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnUnitDefendTroopIdsChanged, OnUnitDefendTroopIdsChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Fresh lookup on each access; null when the unit or the component is missing.
        /// </summary>
        private BuildingBattleTroopComp BattleComp => Master?.GetComponent<BuildingBattleTroopComp>();
    }
}

/*
 * Tower HUD in a KVK battle scene, built from two elements. A building panel at the name root
 * shows union info, state text and tower level; a tower panel at the head root shows an
 * auto-attack countdown. Both refresh on show, on battle state change events and on defend-troop
 * changes for this unit. The per-second tick refreshes state text during Prepare, and level and
 * attack info during Battle. Every refresh reads the cross system's battle state and the unit's
 * tower and battle-troop components live.
 */
using Framework;
using GameCommon;
using Logic;
using Map;
using Object = System.Object;

namespace UI
{
    public class MapWidgetKVKTower : MapWidgetUnitBase
    {
        private UIHUDKVKBuilding mKVKBuilding;
        private UIHUDKVKTower mKVKTower;

        public MapWidgetKVKTower(HUDMapManager manager) : base(manager)
        {
            // Both elements are created once here and reused across shows.
            mKVKBuilding = this.CreateElement<UIHUDKVKBuilding>();
            mKVKTower = this.CreateElement<UIHUDKVKTower>();
        }

        protected override void OnShown()
        {
            mKVKBuilding.Show();
            mKVKTower.Show();
            RefreshAll();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mKVKBuilding.Hide();
            mKVKTower.Hide();
        }

        /// <summary>
        /// Binds each panel to its own bind point and makes the name root the widget's anchor.
        /// Skipped when an anchor already exists, so the panels keep their first binding.
        /// </summary>
        protected override void BindFollowObj()
        {
            var display = Data.GetComponent<DisplayComp>();
            if (mFollowUnitObj == null)
            {
                mKVKBuilding.FollowTrans = display.BindPointData.NameRoot;
                mKVKTower.FollowTrans = display.BindPointData.HeadRoot;
                mFollowUnitObj = display.BindPointData.NameRoot;
            }
        }

        protected override void PerSecondUpdate()
        {
            base.PerSecondUpdate();
            // Units without a tower component get no per-second updates.
            if (TowerComp == null)
            {
                return;
            }

            var crossSystem = Master.BelongScene.GetSystem<CrossSystem>();
            // Prepare updates the opening countdown each second, and Battle updates level and
            // attack timers; Finish needs no ticking.
            if (crossSystem.BattleState == alteria.KvkBattleState.Prepare)
            {
                RefreshStateInfo();
            }

            if (crossSystem.BattleState == alteria.KvkBattleState.Battle)
            {
                RefreshLevel();
                RefreshAttack();
            }
        }

        private void RefreshStateInfo()
        {
            if (TowerComp == null)
            {
                return;
            }

            var crossSystem = Master.BelongScene.GetSystem<CrossSystem>();
            switch (crossSystem.BattleState)
            {
                case alteria.KvkBattleState.Prepare:
                {
                    // Countdown to battle opening: open time 1000 at game time 940 formats the
                    // remaining 60. A non-positive open time leaves the text empty.
                    var time = crossSystem.KvkBattleOpenTime > 0 ? UIHelper.GetFormatTime(crossSystem.KvkBattleOpenTime - GameCommon.GameTime.Time) : "";

                    mKVKBuilding.SetStateVisible(true);
                    mKVKBuilding.RefreshTimeLabel(GARBEZO.Localization.LocalizationMgr.Format("Text_Wonder_State_1", time));
                    break;
                }
                case alteria.KvkBattleState.Battle:
                {
                    mKVKBuilding.SetStateVisible(false);
                    break;
                }
                case alteria.KvkBattleState.Finish:
                {
                    mKVKBuilding.SetStateVisible(true);
                    mKVKBuilding.RefreshTimeLabel(GARBEZO.Localization.LocalizationMgr.Get("Text_Kvk_Building_Closed"));
                    break;
                }
            }
        }

        private void RefreshAttack()
        {
            var comp = TowerComp;
            if (comp == null) return;
            var status = Master.BelongScene.GetSystem<CrossSystem>().BattleState;
            // A start time of 0 or less means no attack countdown. Together with any state other
            // than Battle, or no defending union (ID 0), this hides the attack row.
            var attackTime = comp.AutoAttackStartTime;
            //如果是防守状态或者 不需要开始攻击倒计时
            if (status != alteria.KvkBattleState.Battle || attackTime <= 0)
            {
                mKVKTower.SetTowerAttackVisible(false);
                return;
            }

            //如果没有防守方不需要开始攻击倒计时
            if (BattleComp.DefendUnionId == 0)
            {
                mKVKTower.SetTowerAttackVisible(false);
                return;
            }

            mKVKTower.SetTowerAttackVisible(true);
            mKVKTower.RefreshTowerAttackInfo(attackTime, comp.Level);
        }

        private void RefreshLevel()
        {
            var comp = TowerComp;
            if (comp == null) return;
            
            var status = Master.BelongScene.GetSystem<CrossSystem>().BattleState;
            var upgradeTime = comp.UpgradeStartTime;

            // Outside Battle the level row is hidden but still fed the level with a zero upgrade
            // time.
            if (status != alteria.KvkBattleState.Battle)
            {
                mKVKBuilding.SetTowerLevelVisible(false);
                mKVKBuilding.RefreshTowerLevel(0, comp.Level);
                return;
            }

            // Visible during Battle; the upgrade start time is passed only when a defending union
            // exists, otherwise 0.
            mKVKBuilding.SetTowerLevelVisible(true);
            //如果没有防守方 不需要开始升级倒计时
            if (BattleComp.DefendUnionId == 0)
            {
                mKVKBuilding.RefreshTowerLevel(0, comp.Level);
                return;
            }

            mKVKBuilding.RefreshTowerLevel(upgradeTime, comp.Level);
        }

        private void RefreshBuildingInfo()
        {
            var comp = BattleComp;
            if (comp == null) return;
            // The unit name is used as a localization key for the displayed building name.
            var name = Master.Name;
            mKVKBuilding.ShowUnionInfo(GARBEZO.Localization.LocalizationMgr.Get(name), comp.DefendUnionId, Master.ServerID, Master.UnitConfig); 
        }

        /// <summary>
        /// State text first, then level, attack and union info; each refresh returns early when its
        /// own component is missing.
        /// </summary>
        private void RefreshAll()
        {
            RefreshStateInfo();
            RefreshLevel();
            RefreshAttack();
            RefreshBuildingInfo();
        }
        
        private void OnKvKBattleStateChanged()
        {
            RefreshAll();
        }

        /// <summary>
        /// Refreshes only for this widget's unit.
        /// </summary>
        private void OnUnitDefendTroopIdsChanged(long id)
        {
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
        /// Looked up on every access, so it reflects the unit's current components and is null once
        /// the unit is gone.
        /// </summary>
        private KvkTowerComp TowerComp => Master?.GetComponent<KvkTowerComp>();
        private BuildingBattleTroopComp BattleComp => Master?.GetComponent<BuildingBattleTroopComp>();
    }
}

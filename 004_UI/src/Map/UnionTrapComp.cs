/*
 * Keeps a union trap building's unit info on the client and shows its HUD. InitFromData loads the
 * building record, an empty one if absent, and the global notification replaces only its trap
 * sub-record. GetUnitInfo writes the same object back. Entering the scene shows the union trap
 * HUD, and exiting hides it and clears the map widgets for this unit.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using UI;

namespace Map
{
    [NameAttribute("UnionTrapComp")]
    public sealed class UnionTrapComp : UnitComp, IUnionTrapComp
    {
        BuildingUnitInfo mBuildingUnitInfo;

        /// <summary>
        /// Finish time is the trap's battle start plus the configured open duration: start 1000 and
        /// duration 600 give 1600.
        /// </summary>
        public long BattleFinishTime => mBuildingUnitInfo.unionTrapInfo.battleStartTime + CConstCfg.Instance.GuildTrapOpenDuration;

        public long BossID => mBuildingUnitInfo.unionTrapInfo?.bossID ?? 0;

        [MsgHandler(MsgScopeType.Global)]
        void OnUpdateUnitUnionTrapInfoNtf(alteria.UpdateUnitUnionTrapInfoNtf ntf)
        {
            // The whole trap sub-record is replaced, so BossID reads 0 if the notification carries
            // none.
            mBuildingUnitInfo.unionTrapInfo = ntf.unionTrapInfo;
        }

        /// <summary>
        /// 联盟ID
        /// </summary>
        public long UnionID => mBuildingUnitInfo?.unionID ?? 0;
        /// <summary>
        /// 结束时间
        /// </summary>
        public long FinishTime => mBuildingUnitInfo?.finishTime ?? 0;

        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mBuildingUnitInfo = unitInfo.buildingUnitInfo ?? new ();
        }

        public override void GetUnitInfo(alteria.UnitInfo unitInfo, bool isPersistent = false)
        {
            base.GetUnitInfo(unitInfo, isPersistent);
            // The same object is handed back, not a copy.
            unitInfo.buildingUnitInfo = mBuildingUnitInfo;
        }

        private void OnEnterScene()
        {
            // 显示HUD
            GetComponent<DisplayComp>().ShowHUD(HudTypes.UnionTrap);
        }

        public override void EnterScene()
        {
            base.EnterScene();

            OnEnterScene();
        }

        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
            // Map widgets are cleared by the unit's id in addition to hiding the HUD.
            UIHUDMapWidgets.HideUnit(Master.ID);
        }

        public override void ExitScene()
        {
            OnExitScene();

            base.ExitScene();
        }
    }
}

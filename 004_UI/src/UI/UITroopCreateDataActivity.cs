/*
 * Supplies troop-setup data for activity battles. The constructor loads the activity's unit config
 * only when the id is positive. Soldier counts and selectable soldier types come from the troop
 * snapshot stored for that activity, and heroes and ships are never reported as already in a
 * troop. Confirming sends the ship, heroes and soldiers through ActivityMeta. On failure with tips
 * on, a ship-term error opens a dialog that leads to the ship screen, and any other error pops a
 * generic tip.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO.Localization;
using alteria;

namespace UI
{
    public class UITroopCreateDataActivity : UITroopCreateData
    {
        public long ActivityID { get; set; }

        public override bool IncludeCanTryOutHero => false;
        public override bool ShowShipStatus => false;
        public override bool IsNeedCheckHeroInTroop => false;

        public UITroopCreateDataActivity(long activityId)
        {
            ActivityID = activityId;

            // A non-positive id skips the config lookup and leaves Cfg as the base class set it;
            // UITroopCreateDataArena passes -1 for this reason.
            if (ActivityID > 0)
            {
                var cfgID = G.Player.GetMeta<ActivityMeta>().GetActivityCfgID(activityId);
                Cfg = ActivityUtils.GetActivityUnitConfig(activityId, cfgID);
            }
        }

        public override alteria.TroopBattleType GetTroopBattleType()
        {
            if (ActivityID > 0)
            {
                ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
                var cfgID = meta.GetActivityCfgID(ActivityID);
                var cfg = CActvOnline.I(cfgID);
                // Only Exercise-type activities map to ActivityExercise; every other activity
                // type, and any id of 0 or less, yields None.
                if (cfg.ActvType == (int) ActivityType.Exercise)
                {
                    return alteria.TroopBattleType.ActivityExercise;
                }
            }

            return alteria.TroopBattleType.None;
        }

        public override int GetSoldierCount(int soldierID)
        {
            TroopMeta meta = G.Player.GetMeta<TroopMeta>();
            return meta.GetTroopSnapshotSoldierCount(ActivityID, soldierID);
        }

        public override bool CheckHeroIsInTroop(long heroId)
        {
            return false;
        }

        public override bool CheckShipIsInTroop(long shipId)
        {
            return false;
        }

        public override void FillCanSelectSoldierIDs(List<int> idList)
        {
            TroopMeta meta = G.Player.GetMeta<TroopMeta>();
            var data = meta.GetTroopSnapshotData(ActivityID);
            if (data != null)
            {
                // Only soldier types present in the activity snapshot are offered; with no
                // snapshot the list is left unchanged.
                idList.AddRange(data.soldiers.Keys);
            }
        }

        public override bool SureCreateTroop(bool tips)
        {
            // Hero ids of 0 or less are dropped so only filled slots are sent.
            var selectHeroIDs = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();
            ErrorCode errorCode = G.Player.GetMeta<ActivityMeta>()
                .ReqSetActivityTroopInfo(ActivityID, CurSelectShipID, selectHeroIDs, SelectSoldiers);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess && tips)
            {
                // The equip dialog is used only when a recommended ship term exists and the
                // request failed because the ship lacks it; all other failures get the generic
                // error tip.
                if (RecommendShipTermId > 0 && errorCode == ErrCode.ErrCodeShipNotIncludeTerm)
                {
                    OpenShipEquipExclusiveTips();
                }
                else
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }

        private void OpenShipEquipExclusiveTips()
        {
            var termId = RecommendShipTermId;
            var term = CShipTerm.I(termId);
            var heroSkill = CHeroSkillInfo.I(term.Skill);
            string name = LocalizationMgr.Format("Text_Actv_EquipSell_Need_Equip_ToGo", LocalizationMgr.Get(heroSkill.Name));
            // The confirm callback stores the current ship as the ship tab before showing
            // UIShipMain, so the ship screen opens on that ship.
            UIHelper.ShowMsgBoxOptions(null, name, () =>
            {
                PanelTabRecord.TabIndex.ShipTab = CurSelectShipID;
                WndMgr.Show<UIShipMain>();
            });

            // The level tip appears along with the dialog when the ship cannot wear the equipment,
            // using the level that CanWearShipEquip reports.
            if (!G.Player.GetMeta<ShipMeta>().CanWearShipEquip(CurSelectShipID, out int shipLv))
            {
                UIHelper.PopTips(LocalizationMgr.Format("Text_Actv_EquipSell_Need_Ship_Lv", shipLv));
            }
        }
    }
}

/*
 * One row of the battle record list. Refresh sets the numbered title and switches the success or
 * failure visuals and backgrounds. Only on success does it also fill the equipment icon and the
 * triggered skill text from activity data and config. The replay button only raises onClickReplay,
 * which the owning window assigns.
 */
using System;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using Text = UnityEngine.UI.Text;

namespace UI
{
    public class UIWoodpileRecordItem : UIWidget
    {
        
        /// <summary>
        /// Raised with no arguments, so the handler has to know which record is meant from its own
        /// state.
        /// </summary>
        public Action onClickReplay;

        public UIWoodpileRecordItem()
        {
        }

        public UIWoodpileRecordItem(GameObject go)
        {
            GameObject = go;
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// index is the 1-based number shown in the title. On failure only the visibility toggles
        /// change. On success, a missing activity record returns before the tips and icon are
        /// written.
        /// </summary>
        public void Refresh(int index, bool success, long activityId)
        {
            mGARBEZOTextTitle.text = LocalizationMgr.Format("Text_Actv_EquipSell_Battle_Times", index);
            mGoFail.SetActive(!success);
            mGoBgFail.SetActive(!success);
            mGoSuccess.SetActive(success);
            mGoBgSuccess.SetActive(success);
            if (success)
            {
                var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
                if (activityData == null)
                {
                    return;
                }
                var shipEquipId = ActivityUtils.GetShipEquipIdInPack(G.Player.GetMeta<ActivityMeta>().GetShipEquipExerciseGiftId(activityId));
                // The skill comes from the term configured for the activity. When that term is
                // missing, skill id 0 is looked up.
                var skillCfg = CHeroSkillInfo.I(CShipTerm.I(ActivityUtils.GetShipEquipSellTermId(activityData.cfgID))?.Skill ?? 0);
                mGARBEZOTextTips.text = LocalizationMgr.Format("Text_Actv_EquipSell_Term_Trigger", LocalizationMgr.Get(skillCfg.Name));
                mItemUnitViewUIItemTemplate.RefreshByTypIDVal(17, shipEquipId, 0);
            }
        }
        
        void OnBtnReplayBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            onClickReplay?.Invoke();
        }

        void OnAutoLoad()
        {
            mGoBgFail = mGo.FindByFullPath("BgFail");
            mGoBgSuccess = mGo.FindByFullPath("BgSuccess");
            mGoSuccess = mGo.FindByFullPath("Success");
            mGoFail = mGo.FindByFullPath("Fail");
            mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Bg/Title");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Success/ShipEquip/UIItemTemplate");
            mGARBEZOTextTips = mGo.GetComponent<GARBEZOText>("Success/ShipEquip/Tips");
            mBtnReplayBtn = mGo.FindByFullPath("Success/ReplayBtn");
            UIHelper.AddListener(EventTriggerType.Click,mBtnReplayBtn, OnBtnReplayBtnTrigger, false);
        }
        private GameObject mGoBgFail;
        private GameObject mGoBgSuccess;
        private GameObject mGoSuccess;
        private GameObject mGoFail;
        private GARBEZOText mGARBEZOTextTitle;
        private ItemUnitView mItemUnitViewUIItemTemplate;
        private GARBEZOText mGARBEZOTextTips;
        private GameObject mBtnReplayBtn;
    }
}

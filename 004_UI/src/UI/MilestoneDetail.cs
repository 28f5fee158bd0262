/*
 * Fills the milestone panel of the manufacture info screen for one blueprint. Show stores the data
 * and sets the header texts. It shows the bottom craft bar with the total make time only when the
 * player owns the blueprint, then resizes the list to one row per crafting upgrade entry. The list
 * calls BindUnitData for each row, which hands the row the blueprint ID and its index so the row
 * can draw itself. That callback is registered in OnLoad, so loading has to come before Show.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using alteria;
using GameEvent;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 制造上的细节界面
    /// </summary>
    [UINodeDescribe(typeof(UIManufactureInfo), "Root/CraftInfoContent/MilestoneDetail")]
    public class MilestoneDetail : UIWidget
    {
        /// <summary>
        /// Set by Show. BindUnitData and the craft button both read its BpCfgID, so neither should
        /// run before Show.
        /// </summary>
        private ManufactureInfoData mData;

        [UIComponentAutoLoad("Milestone/ListMsUnit/Viewport/Content/MilestoneUnit")]
        private GameObject mGoMilestoneUnit;

        [UIComponentAutoLoad("BottomBar")]
        private GameObject mGoMilestoneBottom;

        [UIComponentAutoLoad("BottomBar/Craft/Info/Timer")]
        private GARBEZOText mTextMsTimer;

        [UIComponentAutoLoad("Title/Txt")]
        private GARBEZOText mTextMsTitle;

        [UIComponentAutoLoad("Desc/Txt")]
        private GARBEZOText mTextMsDesc;

        [UIComponentAutoLoad("Tips/Txt")]
        private GARBEZOText mTextMsTip;

        [UIComponentAutoLoad("Milestone/ListMsUnit")]
        private ChildGroupController mChildGroupControllerListMsUnit;

        [UIComponentAutoLoad("BottomBar/Craft")]
        private GameObject mBtnMilestoneCraft;

        private Dictionary<int, MilestoneUnit> mDicMilestoneUnits = new Dictionary<int, MilestoneUnit>();

        public MilestoneDetail()
        {

        }
        public MilestoneDetail(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {

            mGoMilestoneUnit = mGo.FindByFullPath("Milestone/ListMsUnit/Viewport/Content/MilestoneUnit");
            mGoMilestoneBottom = mGo.FindByFullPath("BottomBar");
            mTextMsTimer = mGo.GetComponent<GARBEZOText>("BottomBar/Craft/Info/Timer");
            mTextMsTitle = mGo.GetComponent<GARBEZOText>("Title/Txt");
            mTextMsDesc = mGo.GetComponent<GARBEZOText>("Desc/Txt");
            mTextMsTip = mGo.GetComponent<GARBEZOText>("Tips/Txt");
            mChildGroupControllerListMsUnit = mGo.GetComponent<ChildGroupController>("Milestone/ListMsUnit");
            mBtnMilestoneCraft = mGo.FindByFullPath("BottomBar/Craft");

            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnMilestoneCraft, OnBtnMilestoneCraftTrigger);

        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mChildGroupControllerListMsUnit.AddRefreshBarEvent<MilestoneUnit>(BindUnitData);
        }

        public void Show(ManufactureInfoData data)
        {
            base.Show();
            mData = data;
            var meta = G.Player.GetMeta<Logic.ManufactureMeta>();
            mTextMsTitle.text = "Text_Milestone_Title";
            mTextMsDesc.text = "Text_Milestone_Desc";
            mTextMsTip.text = "Text_Milestone_Update";

            var haveBluePrint = meta.IsHaveBlueprint(mData.BpCfgID);
            // Without the blueprint, the whole bottom bar (including the craft button) is hidden
            // and no make time is computed.
            mGoMilestoneBottom.SetActive(haveBluePrint);
            if (haveBluePrint)
            {
                var totalTime = (long)meta.GetMakeTime(mData.BpCfgID);
                mTextMsTimer.text = UIHelper.FormatTimeStr(totalTime);
            }

            

            RefreshView();
        }

        private void RefreshView()
        {
            var bpCfg = CBlueprints.I(mData.BpCfgID);
            if (bpCfg == null)
            {
                // An unknown blueprint ID leaves the list at whatever row count it had before.
                return;
            }

            mChildGroupControllerListMsUnit.RefreshChildCount(bpCfg.CraftingUpDatas.Count);
        }

        private void BindUnitData(int index, MilestoneUnit item)
        {
            // Index is zero-based here. MilestoneUnit adds one to reach the matching
            // CraftingUpDatas key.
            item.SetData(new MilestoneUnitData() { BpCfgID = mData.BpCfgID,Index = index});
        }

        private void OnBtnMilestoneCraftTrigger(GameObject arg0, PointerEventData arg1)
        {
            var ret = G.Player.GetMeta<Logic.ManufactureMeta>().AddOrder(mData.BpCfgID);
            // Only a non-success code produces feedback here. On success this widget shows
            // nothing.
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }
    }
}

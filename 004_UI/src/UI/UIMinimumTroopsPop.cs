/*
 * Pops a window that lists the reinforcement troops in Data.addSolderDict. When a minimum troop
 * count applies, it also shows the troop depot's counts for three soldier kinds. On show,
 * RefreshAddSoldierView turns the dictionary into a UISoldierShowData list and sets the
 * ChildGroupController's child count. The controller fills each UITroopSoldierItem through
 * RefreshSoldierBar. RefreshTroopDepotview colours each depot count against the minimum from
 * SoldierMeta.
 */
using Framework;
using GameCommon.Const;
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 创建援助城墙
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Player/UIMinimumTroopsPop.prefab", "Window", UILabel.Click)]
    public class UIMinimumTroopsPop : UIBase<UIMinimumTroopsPopData>
    {
        protected GameObject mGoUITroopSoldierItem;
        protected GameObject mGoContent;
        protected GameObject mGoTroopDepot;
        protected GARBEZOText mGARBEZOTroopDepotTextTitle;
        protected GARBEZOText mGARBEZOTextTroopDepotNum1;
        protected GARBEZOText mGARBEZOTextTroopDepotNum2;
        protected GARBEZOText mGARBEZOTextTroopDepotNum3;
        protected ChildGroupController mChildGroupControllerContent;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GameObject mBtnUIBtnUse;
        protected GameObject mBtnBtnHelp;

        /// <summary>
        /// Rows backing the child group, rebuilt on each show; RefreshSoldierBar reads them by
        /// index.
        /// </summary>
        private List<UISoldierShowData> mSoldierShowDatas = new List<UISoldierShowData>();

        private void OnAutoLoad()
        {
            mGoUITroopSoldierItem = GameObject.FindByFullPath("Root/Animation/CitySoliderInfoRoot/Scroll View/Viewport/Content/UITroopSoldierItem (2)");
            mGoContent = GameObject.FindByFullPath("Root/Animation/CitySoliderInfoRoot/Scroll View/Viewport/Content");
            mGoTroopDepot = GameObject.FindByFullPath("Root/Animation/TroopDepot");
            mGARBEZOTroopDepotTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/bg/Title");
            mGARBEZOTextTroopDepotNum1 = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/Content/Solider1/SoliderTotalNum");
            mGARBEZOTextTroopDepotNum2 = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/Content/Solider2/SoliderTotalNum");
            mGARBEZOTextTroopDepotNum3 = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/Content/Solider3/SoliderTotalNum");
            mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/CitySoliderInfoRoot/Scroll View/Viewport/Content");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/CitySoliderInfoRoot/Top/Title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/UIBtnUse", OnBtnUIBtnUseTrigger, out mBtnUIBtnUse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnHelp", OnBtnBtnHelpTrigger, out mBtnBtnHelp);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Registers the per-row fill callback once at load, before any RefreshChildCount call.
            mChildGroupControllerContent.AddRefreshBarEvent<UITroopSoldierItem>(RefreshSoldierBar);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            RefreshAddSoldierView();
            RefreshTroopDepotview();
        }

        /// <summary>
        /// 刷新需要增援的兵部队
        /// </summary>
        private void RefreshAddSoldierView()
        {
            // The title shows the sum of all reinforcement counts, e.g. {a: 20, b: 30} gives 50.
            mGARBEZOTextTitle.text = LocalizationMgr.Format("Text_TroopDepot_BackupNum", Data.addSolderDict.Values.Sum());
            mSoldierShowDatas.Clear();
            // Rows follow the dictionary's enumeration order, one per soldier ID.
            foreach (var item in Data.addSolderDict)
            {
                mSoldierShowDatas.Add(new UISoldierShowData()
                {
                    soldierID = item.Key,
                    soldierNum = item.Value,
                });
            }

            // The controller is given the new row count; rows are then filled through the callback
            // registered in OnLoad.
            mChildGroupControllerContent.RefreshChildCount(mSoldierShowDatas.Count);
        }

        /// <summary>
        /// 刷新部队仓库
        /// </summary>
        private void RefreshTroopDepotview()
        {
            // A minimum of zero or less hides the depot section and skips filling it.
            var minimumTroops = G.Player.GetMeta<SoldierMeta>().GetMinimumTroops();
            mGoTroopDepot.SetActive(minimumTroops > 0);
            if (minimumTroops <= 0)
            {
                return;
            }

            mGARBEZOTroopDepotTextTitle.text = LocalizationMgr.Format("Text_TroopDepot_BackupTotalNum", Data.soldierNumDict.Values.Sum());
            // Keys 1 to 3 select the three depot rows; a missing key counts as 0.
            int num1 = Data.soldierNumDict.GetValueOrDefault(1);
            int num2 = Data.soldierNumDict.GetValueOrDefault(2);
            int num3 = Data.soldierNumDict.GetValueOrDefault(3);
            mGARBEZOTextTroopDepotNum1.text = UIHelper.ThreeDigitsCommaSeparated(num1);
            mGARBEZOTextTroopDepotNum2.text = UIHelper.ThreeDigitsCommaSeparated(num2);
            mGARBEZOTextTroopDepotNum3.text = UIHelper.ThreeDigitsCommaSeparated(num3);
            // Each count is coloured by whether it reaches the minimum: with a minimum of 500, 480
            // fails and 500 passes.
            UIHelper.SetColorToWhiteOrRed(mGARBEZOTextTroopDepotNum1, num1 >= minimumTroops);
            UIHelper.SetColorToWhiteOrRed(mGARBEZOTextTroopDepotNum2, num2 >= minimumTroops);
            UIHelper.SetColorToWhiteOrRed(mGARBEZOTextTroopDepotNum3, num3 >= minimumTroops);
        }

        /// <summary>
        /// 刷新部队条目显示
        /// </summary>
        private void RefreshSoldierBar(int index, UITroopSoldierItem unit)
        {
            // Ignores indexes outside the current row list.
            if (index >= mSoldierShowDatas.Count || index < 0)
            {
                return;
            }

            var data = mSoldierShowDatas[index];
            unit.Refresh(data.soldierID, data.soldierNum, data.isMinorHurt);
        }

        #region TriggerEvent
        private void OnBtnUIBtnUseTrigger(GameObject go, PointerEventData data)
        {
            // Using only closes the window; no request is sent from here.
            CloseSelf();
        }

        private void OnBtnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(7005);
        }
        #endregion
    }
}

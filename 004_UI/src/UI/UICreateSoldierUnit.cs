/*
 * Shows one soldier type as a row in the troop creation list. It holds a count stepper and a
 * soldier head portrait. Every value the stepper checks is passed to the owner through
 * OnValueChangeEvent. Refresh fills in the range, the current count, the portrait, the available
 * count, the name and the type icon. OnLoad must run before Refresh, because Refresh uses the
 * wrappers that OnLoad builds.
 */
using System;
using GameCommon.Cfg;
using GameCommon.Const;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(typeof(UIMapCreateTroop), "Root/Animation/CreateRoot/SoldierList/ViewPort/UICreateSoldierUnit")]
    public class UICreateSoldierUnit : UIWidget
    {
        private GameObject mGoUseCount;
        private GameObject mGoSoldierHeadTemplate;
        private GARBEZOImage mGARBEZOImageTypeIcon;
        private GARBEZOText mTxtCanUse;
        private GARBEZOText mTxtName;

        private UICommonUseCount mCommonUseCount;
        private SoldierHeadTemplate mSoldierHeadTemplate;

        /// <summary>
        /// Set by Refresh, so a handler that receives this unit can tell which soldier the row
        /// shows.
        /// </summary>
        public int showSoldierID;

        /// <summary>
        /// The handler gets this unit and the proposed value, and returns the value the stepper
        /// should accept.
        /// </summary>
        public Func<UICreateSoldierUnit, int, int> OnValueChangeEvent;

        public UICreateSoldierUnit() { }
        public UICreateSoldierUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUseCount = mGo.FindByFullPath("UseCount");
            mGoSoldierHeadTemplate = mGo.FindByFullPath("SoldierHeadTemplate");
            mGARBEZOImageTypeIcon = mGo.GetComponent<GARBEZOImage>("TypeIcon/TypeIcon");
            mTxtCanUse = mGo.GetComponent<GARBEZOText>("txt");
            mTxtName = mGo.GetComponent<GARBEZOText>("txt_name");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mCommonUseCount = new UICommonUseCount(mGoUseCount);

            // Sends every value the stepper checks through OnValueChange, and so on to the owner's
            // handler.
            mCommonUseCount.OnValueCheck = OnValueChange;

            mSoldierHeadTemplate = new SoldierHeadTemplate(mGoSoldierHeadTemplate);
        }

        /**  Auto Generate End **/

        private int OnValueChange(int inputVal)
        {
            // With no handler subscribed, the input is accepted unchanged: an input of 5 returns
            // 5.
            return OnValueChangeEvent?.Invoke(this, inputVal) ?? inputVal;
        }

        public void Refresh(int soldierID, int curVal, int maxCount, int minCount = 0, int canUseCount = 0)
        {
            showSoldierID = soldierID;

            // The range is set before the current value, so the new value is applied under this
            // soldier's bounds.
            mCommonUseCount.SetMinMax(minCount, maxCount);
            mCommonUseCount.SetCur(curVal);
            mSoldierHeadTemplate.Refresh(soldierID);

            // A canUseCount of 0 means none was given, so it falls back to maxCount: Refresh(id,
            // 0, 1200) shows 1200, formatted by ThreeDigitsCommaSeparated.
            if (canUseCount == 0)
            {
                canUseCount = maxCount;
            }
            mTxtCanUse.text = LocalizationMgr.Format("Text_Rcruited_Soldier_Num", UIHelper.ThreeDigitsCommaSeparated(canUseCount));

            CSoldierCfg soldierCfg = CSoldier.I(soldierID);
            // When CSoldier.I returns null, the name and the type icon keep whatever they showed
            // before.
            if (soldierCfg != null)
            {
                mTxtName.text = soldierCfg.Name;
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageTypeIcon, SoldierConst.GetSoldierTypeIconDk(soldierCfg.Type));
            }
        }
    }
}

/*
 * One row of the attack warning list. BindData shows the attacker's name and time through UIHelper
 * and keeps the info so the go button can navigate to the attacker. NPC attackers are shown with
 * ViewTroop using the mailbox scene and ID, and any other attacker through its unit ID on the
 * world map; the popup is hidden first in both cases.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GARBEZO.UI;
    using GameCommon;
    using alteria;

    #region Code-behind
    /// <summary>
    /// 自定义代码块，重载以更改面板函数行为
    /// </summary>
    [UINodeDescribe(typeof(UIWarningPopup), "Root/animation/Scroll View/Viewport/Item")]
    public class UIWarningPopupSlotItem : UIWidget
    {
        private GameObject mGoIcon;
        private GARBEZOText mGARBEZOTextName;
        private GARBEZOText mGARBEZOTextTime;
        private GameObject mBtnGoBtn;

        public UIWarningPopupSlotItem()
        {
        }

        public UIWarningPopupSlotItem(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            this.mGoIcon = mGo.FindByFullPath("TextTime/Icon");
            this.mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("TextName");
            this.mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("TextTime");
            this.mBtnGoBtn = mGo.FindByFullPath("GoBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.mBtnGoBtn, OnBtnGoBtnTrigger, false);
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        /// <summary>
        /// Stops the time countdown started by UIHelper.ShowWarningInfo so it does not keep running
        /// on a recycled or hidden row.
        /// </summary>
        protected override void OnHide()
        {
            UIHelper.StopTiming(this.mGARBEZOTextTime);
        }

        #region data
        private BeAttackWarningInfo mWarningInfo;
        #endregion

        #region api
        public void BindData(BeAttackWarningInfo warningInfo)
        {
            // The time icon shows only when the warning has a positive end time.
            this.mGoIcon.SetActive(warningInfo.endTime > 0);
            UIHelper.ShowWarningInfo(warningInfo, this.mGARBEZOTextName, this.mGARBEZOTextTime, "", "Text_Atk_Warning_desc");
            this.mWarningInfo = warningInfo;
        }
        #endregion

        private void OnBtnGoBtnTrigger(GameObject go, PointerEventData data)
        {
            // An attacker unit ID of 0 means there is nowhere to go, so the popup stays open.
            if (mWarningInfo.attackerUnitId == 0)
            {
                return;
            }
            // The popup is hidden before navigating so the target view is not covered.
            WndMgr.Hide<UIWarningPopup>(false);
            if (mWarningInfo.attackerUnitType == (int)alteria.UnitType.NPC)
            {
                UIHelper.ViewTroop(mWarningInfo.attackerMailbox.sceneId, mWarningInfo.attackerMailbox.id);
            }
            else
            {
                UIHelper.GoToWorldByUnitID(mWarningInfo.attackerUnitId);
            }
        }
    }

    #endregion
}

/*
 * One ship entry in the ship selection list under UIMapSelectShip's hero page. Refresh fills the
 * name, ID, skin head, power, level, an optional idle or busy label, the equipped skill icon and
 * one child per ship part. A click calls onClick with this entry.
 */
using Utils;
using GameCommon;
using Logic;
using Network;
using GARBEZO;
using GARBEZO.UI;
using Cfg = GameCommon.Cfg;
using alteria;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.Localization;
using System;

namespace UI
{
    /// <summary>
    /// Ties this widget to the node path inside the UIMapSelectShip prefab.
    /// </summary>
    [UINodeDescribe(typeof(UIMapSelectShip), "Root/Animation/HeroPage/Viewport/UICreateSelectShipUnit")]
    public class UICreateSelectShipUnit : UIWidget
    {
        #region refers

        ///选中框
        protected GameObject mGoSelect = null;
        ///Ship技能
        protected GameObject mGoShipSkill = null;
        ///Part
        protected ChildGroupController mChildGroupControllerPart = null;
        ///txt_name
        protected GARBEZOText mGARBEZOTextTxtName = null;
        ///_power
        protected GARBEZOText mPowertext = null;
        ///战舰等级
        protected GARBEZOText mShipLevel = null;
        ///id
        protected GARBEZOText mGARBEZOTextId = null;
        ///头像
        protected GARBEZOImage mGARBEZOImageHead = null;
        ///战舰状态
        protected GARBEZOText mGARBEZOTextShipState = null;
        ///技能图标
        protected GARBEZOImage mGARBEZOImageSkillIcon = null;
        #endregion

        public UICreateSelectShipUnit() {}

        public UICreateSelectShipUnit(GameObject go) => GameObject = go;

        #region Event

        private void OnAutoLoad()
        {
            mGoSelect = GameObject.FindByFullPath("Select");
            mGoShipSkill = GameObject.FindByFullPath("Ship/ShipSkill");
            mChildGroupControllerPart = GameObject.GetComponent<ChildGroupController>("Part");
            mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZOText>("txt_name");
            mPowertext = GameObject.GetComponent<GARBEZOText>("Power/Text");
            mShipLevel = GameObject.GetComponent<GARBEZOText>("Level");
            mGARBEZOTextId = GameObject.GetComponent<GARBEZOText>("Ship/Id");
            mGARBEZOImageHead = GameObject.GetComponent<GARBEZOImage>("Ship/Head");
            mGARBEZOTextShipState = GameObject.GetComponent<GARBEZOText>("ShipState");
            mGARBEZOImageSkillIcon = GameObject.GetComponent<GARBEZOImage>("Ship/ShipSkill/SkillIcon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, OnBtnUICreateSelectShipUnitTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each RefreshChildCount on the part group calls OnRefreshPart once per child index.
            mChildGroupControllerPart.AddRefreshBarEvent<UIShipPartUnit>(OnRefreshPart);
        }

        #endregion

        /// <summary>
        /// Ship shown last; OnRefreshPart reads its ID, which is why Refresh stores it before
        /// calling RefreshPartList.
        /// </summary>
        public alteria.ShipDetailData mData;

        /// <summary>
        /// Gets this entry itself, so the owner can read mData to learn which ship was clicked.
        /// </summary>
        public Action<UICreateSelectShipUnit> onClick { get; set; }
        /// <summary>
        /// ShipIsInTroop is called only when showShipStatus is true; the label is then set to the
        /// busy key for a ship in a troop and to the idle key otherwise.
        /// </summary>
        public void Refresh(ShipDetailData detailData, bool isSelect, System.Func<long, bool> ShipIsInTroop, bool showShipStatus)
        {
            mData = detailData;
            UIHelper.RefreshShipNameLabel(detailData.ID, mGARBEZOTextTxtName);
            mGARBEZOTextId.text = detailData.ID.ToString();
            var skinCfg = Cfg.CShipSkin.I(detailData.skinId);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageHead, skinCfg.DKIcon);
            mPowertext.text = ShipUtils.GetShipPower(detailData).ToString();
            mShipLevel.text = LocalizationMgr.Format("Text_Title_Level", detailData.lv);
            mGoSelect.SetActive(isSelect);
            mGARBEZOTextShipState.gameObject.SetActive(showShipStatus);
            if (showShipStatus)
            {
                var isInTroop = ShipIsInTroop(detailData.ID);
                mGARBEZOTextShipState.text = isInTroop ? "Text_ToDo_Pop_Doing" : "Text_ToDo_Pop_Idle";
            }
            // A skill ID above 0 counts as equipped. If its config is missing, the skill node
            // stays visible with whatever icon it had before.
            var hasSkill = detailData.equippedShipSkillId > 0;
            mGoShipSkill.SetActive(hasSkill);
            if (hasSkill)
            {
                var heroSkillInfoCfg = Cfg.CHeroSkillInfo.I(detailData.equippedShipSkillId);
                if (heroSkillInfoCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSkillIcon, heroSkillInfoCfg.DKIcon);
                }
            }
            RefreshPartList();
        }

        /// <summary>
        /// 刷新部件列表
        /// </summary>
        private void RefreshPartList()
        {
            // Asks for one child per ship part in config, whatever this ship has equipped.
            mChildGroupControllerPart.RefreshChildCount(Cfg.CShipPart.Instance.PartCount);
        }

        private void OnRefreshPart(int index, UIShipPartUnit unit)
        {
            // Child i takes the i-th entry of AllIDs as its part type, so PartCount must not
            // exceed the length of AllIDs.
            int partType = Cfg.CShipPart.Instance.AllIDs[index];
            ShipEquipData equipData = G.Player.GetMeta<ShipMeta>().GetShipPartEquipData(mData.ID, partType);
            unit.Refresh(equipData, mData.ID, partType);
        }

        private void OnBtnUICreateSelectShipUnitTrigger(GameObject arg0, PointerEventData arg1)
        {
            // With no handler set, the click does nothing.
            onClick?.Invoke(this);
        }
    }
}

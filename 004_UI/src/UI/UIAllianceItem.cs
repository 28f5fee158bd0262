/*
 * A row widget for the alliance list window. Refresh fills the name, member count, join rule,
 * level limit, power, emblem and nation flag from a UnionInfo. UIAllianceList creates these rows
 * through its loop scroll and calls Refresh for each visible index. The row keeps the last
 * UnionInfo so a click on it opens that union's info view. When the union is the player's own, the
 * view gets the player's UnionMeta data instead.
 */
using GameCommon.Cfg;
using alteria;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

/// <summary>
/// 联盟列表项
/// </summary>

namespace UI
{
    [UINodeDescribe(typeof(UIAllianceList), "CentreOther/Animation/Content1/ScrollView/Viewport/Content/Item")]
    public class UIAllianceItem : UIWidget
    {
        /// <summary>
        /// The union last passed to Refresh, read by the click handler. It is null until the first
        /// Refresh.
        /// </summary>
        private UnionInfo mUnionInfo;
        private UIAllianceSymbolUnit mSymbolUnit;
        private GameObject mGoUIAllianceSymbolUnit;
        private GARBEZOText mTextAllianceName;
        private GARBEZOText mTextPower;
        private GARBEZOText mTextMember;
        private GARBEZOText mTextLevel;
        private GARBEZOText mTextJionLimit;
        private GARBEZOImage mImageIconNationFlag;

        public UIAllianceItem()
        {
        }

        public UIAllianceItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Runs after OnAutoLoad, which finds the emblem node. The emblem is added to this
            // row's WidgetContainer.
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
        }

        #region 对外方法

        public void Refresh(UnionInfo unionInfo)
        {
            mUnionInfo = unionInfo;
            // The displayed name combines the union's nickName and name through the helper.
            mTextAllianceName.text = UIHelper.GetUnionFullName(mUnionInfo.nickName, mUnionInfo.name);
            mTextMember.text = string.Format("{0}/{1}", mUnionInfo.num, mUnionInfo.maxNum);
            // Assigns one of two localization keys, depending on whether joining needs an
            // application.
            mTextJionLimit.text = mUnionInfo.needApply ? "Text_union_need_apply" : "Text_union_anyone_can_join";
            // Formats the level line from a localization key and the union's limitLv.
            mTextLevel.text = LocalizationMgr.Format("Text_union_apply_level_desc", this.mUnionInfo.limitLv);
            mTextPower.text = UIHelper.ThreeDigitsCommaSeparated(mUnionInfo.power);
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(mUnionInfo.flag));
            // nationFlag is copied so a 0 can be replaced before the config lookup without
            // changing mUnionInfo.
            var flagID = mUnionInfo.nationFlag;
            if (flagID == 0)
            {
                flagID = 141000;//表里配置默认key不统一，跟策划对过，0的情况显示web
            }
            var flag = CNationFlagCfg.I(flagID);
            // When the config has no entry for the ID, the flag image is not touched.
            if(flag != null)
                UIHelper.SetImageWithDisplayKey(mImageIconNationFlag, flag.DisplayKey);
        }

        #endregion

        #region 事件处理

        private void OnBtnItemTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The click is traced with the union's ID in the event name.
            Singleton<TgsHelper>.Instance.TraceUserClick(string.Format("UIAllianceList_{0}", this.mUnionInfo.ID));
            // When the row is the player's own union, the meta's UnionInfo is passed instead of
            // the list copy.
            if (this.mUnionInfo.ID == G.Player.GetMeta<UnionMeta>().UnionID)
            {
                UIHelper.ShowUnionInfo(this.mUnionInfo.ID, null, false, G.Player.GetMeta<UnionMeta>().UnionInfo);
            }
            else
            {
                UIHelper.ShowUnionInfo(this.mUnionInfo.ID, null, false, this.mUnionInfo);
            }
        }

        #endregion

        void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Main/AllianceIcon/UIAllianceSymbolUnit");
            mTextAllianceName = mGo.GetComponent<GARBEZOText>("Main/AllianceName");
            mTextPower = mGo.GetComponent<GARBEZOText>("Main/Power/Text");
            mTextMember = mGo.GetComponent<GARBEZOText>("Main/Members/Text");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Main/Level/Text");
            mTextJionLimit = mGo.GetComponent<GARBEZOText>("Main/Jion");
            mImageIconNationFlag = mGo.GetComponent<GARBEZOImage>("Main/Language/Flag/Icon");
            // The click listener is on the row root, so the whole item is clickable.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnItemTrigger);
        }
    }
}

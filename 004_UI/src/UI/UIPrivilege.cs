/*
 * Lists privilege descriptions as TemplateItem rows in a vertical loop list. Each public entry
 * point (by activity, by one id or by a list) ignores empty input, shows the widget if it is
 * hidden, replaces mPrivilegeCfgIds and resets the list count. BindData then hands each row its
 * id. A row reads its CPrivilege config and shows either a shop block, whose button opens a shop
 * bubble, or a single buff line.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(path: "Assets/Res/UI/Prefab/Common/UIPrivilege.prefab")]
    public class UIPrivilege : UIWidget
    {
        public UIPrivilege() {}
        public UIPrivilege(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTemplateItem = mGo.FindByFullPath("LoopScroll/Viewport/Content/Template");
            mLoopVerticalScrollRectLoopScroll = mGo.GetComponent<LoopVerticalScrollRect>("LoopScroll");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Rows are created from the Template object and filled by BindData, so OnAutoLoad must
            // find both objects first.
            LoopScrollFactory.Create<TemplateItem>(mLoopVerticalScrollRectLoopScroll, mTemplateItem, BindData, WidgetContainer);
        }
        
        private void BindData(TemplateItem templateItem, int index)
        {
            if (index < 0 || index >= mPrivilegeCfgIds.Count)
            {
                return;
            }
            
            templateItem.Refresh(mPrivilegeCfgIds[index]);
        }

        public void RefreshByActivityId(long activityId)
        {
            var cfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(activityId);
            // An activity without a privilege (0 or below) returns early, leaving the widget's
            // visibility and its previous ids unchanged.
            if (cfg.Privilege <= 0)
            {
                return;
            }
            if (!IsActive)
            {
                Show();
            }
            
            // Only the activity's single privilege id is listed.
            mPrivilegeCfgIds.Clear();
            mPrivilegeCfgIds.Add(cfg.Privilege);
            RefreshView();
        }
        
        public void Refresh(int privilegeCfgId)
        {
            // Ids of 0 or below are ignored, and the widget is neither hidden nor cleared.
            if (privilegeCfgId <= 0)
            {
                return;
            }
            
            if (!IsActive)
            {
                Show();
            }
            
            mPrivilegeCfgIds.Clear();
            mPrivilegeCfgIds.Add(privilegeCfgId);
            RefreshView();
        }

        public void Refresh(IReadOnlyList<int> privilegeCfgIds)
        {
            // An empty list returns early and leaves the previous ids shown. The ids are copied
            // into mPrivilegeCfgIds, so later changes to the caller's list do not reach the view.
            if (privilegeCfgIds.Count <= 0)
            {
                return;
            }
            
            if (!IsActive)
            {
                Show();
            }

            mPrivilegeCfgIds.Clear();
            mPrivilegeCfgIds.AddRange(privilegeCfgIds);
            RefreshView();
        }

        
        private void RefreshView()
        {
            // The count is set from mPrivilegeCfgIds before RefreshCells(true), so BindData
            // receives indexes inside the list.
            mLoopVerticalScrollRectLoopScroll.totalCount = mPrivilegeCfgIds.Count;
            mLoopVerticalScrollRectLoopScroll.RefreshCells(true);
        }

        /// <summary>
        /// One privilege row. Refresh fills it from CPrivilege, and the shop button opens
        /// UIShopBubble for the stored id.
        /// </summary>
        [UINodeDescribe(type: typeof(UIPrivilege), path: "LoopScroll/Viewport/Content/Template")]
        private class TemplateItem : UIWidget
        {
            public TemplateItem() {}
            public TemplateItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoContent => mGoContent;
            public GARBEZOText GARBEZOTextBuffDesc => mGARBEZOTextBuffDesc;
            public GARBEZOText GARBEZOTextDesc => mGARBEZOTextDesc;
            public GARBEZOText GARBEZOTextTitle => mGARBEZOTextTitle;
            public GameObject BtnBtnShop => mBtnBtnShop;

            private void OnAutoLoad()
            {
                mGoContent = mGo.FindByFullPath("Content");
                mGARBEZOTextBuffDesc = mGo.GetComponent<GARBEZOText>("BuffDesc");
                mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Content/Desc");
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Title");
                mBtnBtnShop = mGo.FindByFullPath("Content/BtnShop");
                UIHelper.AddListener(EventTriggerType.PointerDown, mBtnBtnShop, OnBtnBtnShopTrigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            public void Refresh(int privilegeCfgId)
            {
                // The row is shown before the config lookup, so an unknown id leaves it visible
                // with its previous texts.
                if (!IsActive)
                {
                    Show();
                }
                var cfg = CPrivilege.I(privilegeCfgId);
                if (cfg == null)
                {
                    return;
                }

                // Stored only for the shop button click.
                mPrivilegeCfgId = privilegeCfgId;
                // Shop privileges use the content block with a shop button. Every other type uses the
                // single buff line instead.
                mGoContent.SetActive(cfg.PrivilegeType == GameCommon.Const.PrivilegeConst.PRIVILEGE_TYPE_SHOP);
                mGARBEZOTextTitle.text = LocalizationMgr.Get(cfg.PrivilegeUnlockDesc);
                mGARBEZOTextBuffDesc.gameObject.SetActive(cfg.PrivilegeType != GameCommon.Const.PrivilegeConst.PRIVILEGE_TYPE_SHOP);
                // Buff rows combine the affix text built from EffectParam[0] and EffectParam[1]
                // with the validity period taken from Duration.
                if (cfg.PrivilegeType == GameCommon.Const.PrivilegeConst.PRIVILEGE_TYPE_BUFF)
                {
                    mGARBEZOTextBuffDesc.text = $"{UIHelper.GetAffixInfo(cfg.EffectParam[0], cfg.EffectParam[1])} {LocalizationMgr.Format("Text_Avatar_Frame_Validity_Period", UIHelper.FormatOnePostfixTimeStr(cfg.Duration))}";
                }
                else if (cfg.PrivilegeType == GameCommon.Const.PrivilegeConst.PRIVILEGE_TYPE_SHOP)
                {
                    // Shop rows write into Desc inside the content block, not into BuffDesc, which
                    // is hidden for this type.
                    mGARBEZOTextDesc.text = $"{LocalizationMgr.Get(cfg.PrivilegeName2)} {LocalizationMgr.Format("Text_Avatar_Frame_Validity_Period", UIHelper.FormatOnePostfixTimeStr(cfg.Duration))}";
                }
                else
                {
                    // All other types show only the localized PrivilegeName2 in the buff line.
                    mGARBEZOTextBuffDesc.text = LocalizationMgr.Get(cfg.PrivilegeName2);
                }
            }

            private void OnBtnBtnShopTrigger(GameObject clickObj, UnityEngine.EventSystems.PointerEventData data)
            {
                // Passes the stored id and the clicked object's RectTransform to the bubble.
                WndMgr.Show<UIShopBubble>(new UIShopBubbleData { privilegeId = mPrivilegeCfgId, rectTransform = clickObj.transform as RectTransform });
            }

            private GameObject mGoContent;
            private GARBEZOText mGARBEZOTextBuffDesc;
            private GARBEZOText mGARBEZOTextDesc;
            private GARBEZOText mGARBEZOTextTitle;
            private GameObject mBtnBtnShop;
            /// <summary>
            /// Config id from the last Refresh that found a config; 0 until one does.
            /// </summary>
            private int mPrivilegeCfgId;
        }

        private GameObject mTemplateItem;
        private LoopVerticalScrollRect mLoopVerticalScrollRectLoopScroll;

        /// <summary>
        /// Ids shown in row order; each entry point replaces them and never appends.
        /// </summary>
        private List<int> mPrivilegeCfgIds = new();
    }
}

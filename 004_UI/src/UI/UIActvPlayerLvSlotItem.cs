/*
 * Fills one reward icon cell in a growth node's reward list with an item's icon, count, background
 * and tier, and shows the item's tips when the cell is clicked. SetData stores the item, so the
 * click handler registered in OnAutoLoad shows tips for whatever item was bound last.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using System.Collections.Generic;
using GameCommon;
using Logic;

namespace UI
{
    [UINodeDescribe(typeof(UIActvPlayerLv), "Panel/List/View/TemplateQuest/RewardList/View/ItemTemplate")]
    public class UIActvPlayerLvSlotItem : UIWidget
    {
        /// <summary>
        /// Item bound by the latest SetData; the click handler reads it.
        /// </summary>
        private alteria.EndowItemData mEndowItemData;
        public UIActvPlayerLvSlotItem()
        {
        }

        public UIActvPlayerLvSlotItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetData(alteria.EndowItemData data)
        {
            mEndowItemData = data;
            UIHelper.SetEndowItemBasicInfo(data, mImageItemIcon, null, mTextItemNum);
            UIHelper.SetEndowItemBgEnabled(data, mImageBgBP);
            UIHelper.SetEndowItemTireLevel(data, mGoTier, mTextTier, null, null);
        }

        private void OnBtnItemTemplateTrigger(GameObject go, PointerEventData data)
        {
            // The tips are anchored to the clicked object's rect, with the arrow pointing down.
            UIHelper.ShowEndowItemTips(mEndowItemData, go.transform as RectTransform, ArrowDir.Down);
        }


        [SerializeField]
        protected GameObject mGoTier = null;

        [SerializeField]
        protected GARBEZOImage mImageBgBP = null;

        [SerializeField]
        protected GARBEZOImage mImageItemBg = null;

        [SerializeField]
        protected GARBEZOImage mImageItemIcon = null;

        [SerializeField]
        protected GARBEZOText mTextItemNum = null;

        [SerializeField]
        protected GARBEZOText mTextTier = null;


        /// <summary>
        /// Looks up the child elements by path under this cell's root and registers the click
        /// handler on the root itself, so a click anywhere on the cell opens the tips.
        /// </summary>
        private void OnAutoLoad()
        {
            // field
            mGoTier = mGo.FindByFullPath("bg_BP/Tier");
            mImageBgBP = mGo.GetComponent<GARBEZOImage>("bg_BP");
            mImageItemBg = mGo.GetComponent<GARBEZOImage>("bg_normal");
            mImageItemIcon = mGo.GetComponent<GARBEZOImage>("img_item");
            mTextItemNum = mGo.GetComponent<GARBEZOText>("txt_num");
            mTextTier = mGo.GetComponent<GARBEZOText>("bg_BP/Tier/txt");
            // logic code
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnItemTemplateTrigger);
        }
    }
}
